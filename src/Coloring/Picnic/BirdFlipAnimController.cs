using System;
using System.Collections;
using UnityEngine;

namespace Coloring.Picnic
{
    /// <summary>
    /// Flips the bird's x-scale at random intervals while the animation is active; y and z are set
    /// to 1 on each flip.
    /// </summary>
    public class BirdFlipAnimController : ColoringObjAnimController
    {
        [Header("Animation Settings")]
        [SerializeField]
        private float maxFlipTime = 3f;
        [SerializeField]
        private float minFlipTime = 2f;

        private Coroutine playingAnim;

        protected override void EnableAnimation()
        {
            // The base guard only returns from the base, so a repeat Enable is stopped here and
            // never starts a second loop beside the one DisableAnimation stops.
            if (isAnimationPlaying) return;
            base.EnableAnimation();
            playingAnim = StartCoroutine(AnimationSeq());
        }

        protected override void DisableAnimation()
        {
            // The check comes before base clears the flag, so the coroutine is stopped only if one
            // was started.
            if (isAnimationPlaying)
            {
                StopCoroutine(playingAnim);
            }

            base.DisableAnimation();
        }

        IEnumerator AnimationSeq()
        {
            while (isAnimationPlaying)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(minFlipTime, maxFlipTime));
                transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
            }
        }
    }
}
