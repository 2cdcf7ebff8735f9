/*
 * Bobs a fairy up and down forever and, when a particle system is set, plays particles tinted from
 * a sprite. The tween is created on the first EnableAnimation and later only paused and resumed.
 */
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class FairyAnimController : ColoringObjAnimController
    {
        [SerializeField] ParticleSystem particles;
        [SerializeField] tk2dSprite colorFromFrstSprite;
        [Header("Animation Settings")]
        [SerializeField] private float amplitude = 1f;
        [SerializeField] private float Speed = 1f;

        private Tween playingAnim;
        protected override void EnableAnimation()
        {
            base.EnableAnimation();
            if (playingAnim == null)
            {
                // SetSpeedBased makes Speed a rate in units per second rather than a duration:
                // amplitude 2 and Speed 1 give 2 s for each leg.
                playingAnim = transform.DOLocalMoveY(transform.localPosition.y - amplitude, Speed).SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo).SetSpeedBased();
            }
            else
            {
                playingAnim.Play();
            }

            if (particles != null)
            {
                var mainModule = particles.main;
                // Start colors are picked between white and the sprite's current color, read on
                // every enable, so a recolored sprite shows on the next enable.
                mainModule.startColor = new ParticleSystem.MinMaxGradient(Color.white, colorFromFrstSprite.color);
                particles.Play();
            }
        }

        protected override void DisableAnimation()
        {
            if (isAnimationPlaying)
            {
                playingAnim.Pause();
            }

            if (particles != null)
            {
                particles.Stop();
            }
            base.DisableAnimation();
        }
    }
}
