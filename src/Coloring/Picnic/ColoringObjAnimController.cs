/*
 * Serves as the base for decorative animations driven by a coloring group's events: declining a
 * purchase, a failed ad or finished painting turns the animation on, and starting to paint turns
 * it off. Subclasses override EnableAnimation and DisableAnimation, call the base to flip
 * isAnimationPlaying, and run their own motion.
 */
using UnityEngine;

namespace Coloring.Picnic
{
    public class ColoringObjAnimController : MonoBehaviour
    {
        [SerializeField]
        private ColoringImageGroupController ColoringGroup;

        protected bool isAnimationPlaying = false;
        /// <summary>
        /// This write-only switch lets other code start or stop the animation through the same
        /// virtual methods that the events use.
        /// </summary>
        public bool setAnimationActive
        {
            set
            {
                if (value)
                {
                    EnableAnimation();
                }
                else
                {
                    DisableAnimation();
                }
            }
        }

        /// <summary>
        /// The subscriptions exist only while the component is enabled. With no group assigned, the
        /// animation starts only through setAnimationActive.
        /// </summary>
        private void OnEnable()
        {
            if (ColoringGroup != null)
            {
                ColoringGroup.OnDeclineBuy += EnableAnimation;
                ColoringGroup.OnWatchAdsFailed += EnableAnimation;
                ColoringGroup.OnCompletePainting += EnableAnimation;
                ColoringGroup.OnStartPainting += DisableAnimation;
            }
        }

        private void OnDisable()
        {
            if (ColoringGroup != null)
            {
                ColoringGroup.OnDeclineBuy -= EnableAnimation;
                ColoringGroup.OnWatchAdsFailed -= EnableAnimation;
                ColoringGroup.OnCompletePainting -= EnableAnimation;
                ColoringGroup.OnStartPainting -= DisableAnimation;
            }
        }

        protected virtual void EnableAnimation()
        {
            // A repeated enable returns here, but only from the base method. Overrides keep
            // running unless they check the flag themselves.
            if (isAnimationPlaying)
                return;
            isAnimationPlaying = true;
        }

        protected virtual void DisableAnimation()
        {
            if (!isAnimationPlaying)
                return;
            isAnimationPlaying = false;
        }
    }
}
