/*
 * Makes the sun's lasers tick round in steps while its coloring animation is on. An endless
 * sequence waits interval seconds, then instantly adds -45 degrees around z.
 */
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class SunAnimController : ColoringObjAnimController
    {
        [SerializeField]
        private Transform lasers;
        [SerializeField]
        private float interval = 1f;
        Sequence animation;

        protected override void EnableAnimation()
        {
            base.EnableAnimation();

            // The sequence is built once. Later enables only resume it, and disabling pauses it.
            if (animation == null)
            {
                animation = DOTween.Sequence().AppendInterval(interval).
                    AppendCallback(() => 
                    { 
                        lasers.DOLocalRotate(new Vector3(0, 0, -45), 0, RotateMode.LocalAxisAdd); 
                    }).SetLoops(-1);
            }
            animation.Play();
        }

        private void OnDestroy()
        {
            // The endless sequence has no target, so it is killed with the sun.
            animation?.Kill();
        }

        protected override void DisableAnimation()
        {
            if(isAnimationPlaying)
            {
                animation.Pause();
            }
            base.DisableAnimation();
        }
    }
}
