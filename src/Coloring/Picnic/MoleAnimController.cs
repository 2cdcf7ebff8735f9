/*
 * Makes a mole sink and rise in an endless loop around the height it had at first enable.
 * Disabling pauses the loop and eases it back to that height; enabling again restarts the loop
 * from the beginning.
 */
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class MoleAnimController : ColoringObjAnimController
    {
        [Header("Animations Settings")]
        [SerializeField] private float offsetY = -3f;
        [SerializeField] private float timeHide = 1f;
        [SerializeField] private float time = 1f;

        private Sequence animationTween;
        private float defaultPosY;


        protected override void EnableAnimation()
        {
            // The base guard only returns from the base, so a running sequence is not restarted here.
            if (isAnimationPlaying) return;
            base.EnableAnimation();
            // This stops tweens started directly on the transform, such as the return move from
            // DisableAnimation, so they cannot fight the loop.
            transform.DOKill();
            if (animationTween == null)
            {
                defaultPosY = transform.localPosition.y;
                // One loop is sink, wait, rise, wait: defaults give 1 + 1 + 1 + 1 = 4 s, with
                // InOutBack overshooting past both ends.
                animationTween = DOTween.Sequence()
                .Append(transform.DOLocalMoveY(defaultPosY + offsetY, timeHide).SetEase(Ease.InOutBack))
                .AppendInterval(time)
                .Append(transform.DOLocalMoveY(defaultPosY, timeHide).SetEase(Ease.InOutBack))
                .AppendInterval(time)
                .SetLoops(-1);
                animationTween.Play();
            }
            else
            {
                // Restart rewinds to the sink step; -1 keeps the current delay.
                animationTween.Restart(true, -1);
            }
        }

        protected override void DisableAnimation()
        {
            base.DisableAnimation();
            if (animationTween != null)
            {
                animationTween.Pause();
                // Returns to the rest height captured on the first enable over 0.5 s.
                transform.DOLocalMoveY(defaultPosY, 0.5f).SetEase(Ease.InOutBack);
            }
        }
    }
}
