/*
 * Bobs a kite with an endless yoyo tween and plays its Animation. After the first enable, resuming
 * and pausing work through the "kite" state's speed rather than Play and Stop, so that state must
 * exist.
 */
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class KiteAnimController : ColoringObjAnimController
    {
        [Header("Animation Settings")]
        [SerializeField]
        private float amplitude = 1f;
        [SerializeField] private float time = 1f;

        private Tween playingAnim;
        [SerializeField] private Animation anim;

        protected override void EnableAnimation()
        {
            base.EnableAnimation();
            if (playingAnim == null)
            {
                playingAnim = transform.DOLocalMoveY(transform.localPosition.y - amplitude, time)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
                // Play runs only on the first enable; later enables restart motion by setting the
                // speed back to 1.
                anim.Play();
            }
            else
            {
                playingAnim.Play();
                anim["kite"].speed = 1;
            }
        }

        protected override void DisableAnimation()
        {
            if (isAnimationPlaying)
            {
                playingAnim.Pause();
                // Zero speed freezes the clip at its current frame.
                anim["kite"].speed = 0;
            }
            base.DisableAnimation();
        }
    }
}
