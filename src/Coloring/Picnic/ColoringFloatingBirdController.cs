/*
 * Loops a floating bird with one DOTween sequence that bobs the object, flaps two wings and dips
 * two wing roots. The sequence is built on the first EnableAnimation and then only paused and
 * resumed, so the positions read at build time stay the targets. It needs way[0], wings[0],
 * wings[1], wingsRoot[0] and wingsRoot[1].
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class ColoringFloatingBirdController : ColoringObjAnimController
    {
        [SerializeField] private List<Transform> wings;
        [SerializeField] private List<Transform> wingsRoot;
        private Sequence tweens;
        [SerializeField] private float Angle = 40f;
        [SerializeField] private float wingShoulderAmplitude = 1f;

        [SerializeField] private float time = 1f;

        [SerializeField] private List<Transform> way;

        [SerializeField] private float waveDelay = 4f;
        [SerializeField] private float waveTime = 2f;

        protected override void EnableAnimation()
        {
            base.EnableAnimation();
            if (tweens == null)
            {
                tweens = DOTween.Sequence();
                // way[0]'s local y is used as an offset from the current height; two yoyo legs of
                // time/2 bring the bird back, so time 1 gives 0.5 s up and 0.5 s down.
                tweens.Append(transform.DOLocalMoveY(transform.localPosition.y + way[0].localPosition.y, time / 2).SetLoops(2, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine));
                tweens.Insert(0, wings[0].DOLocalRotate(new Vector3(0, 0, Angle), time / 2, RotateMode.LocalAxisAdd)
                    .SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(time / 4));
                tweens.Insert(0, wings[1].DOLocalRotate(new Vector3(0, 0, Angle), time / 2, RotateMode.LocalAxisAdd)
                    .SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).SetDelay(time / 4));
                // The long delay sets the loop length: with defaults the roots dip from 4 s to 6
                // s, while bob and flaps finish by about 1.25 s, so each 6 s loop ends with a
                // shoulder dip.
                tweens.Insert(0, wingsRoot[1].DOLocalMoveY(wingsRoot[1].localPosition.y - wingShoulderAmplitude, waveTime / 2).SetLoops(2, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine).SetDelay(waveDelay));
                tweens.Insert(0, wingsRoot[0].DOLocalMoveY(wingsRoot[0].localPosition.y - wingShoulderAmplitude, waveTime / 2).SetLoops(2, LoopType.Yoyo)
                    .SetEase(Ease.InOutSine).SetDelay(waveDelay));
                tweens.SetLoops(-1);
            }

            tweens.Play();
        }

        protected override void DisableAnimation()
        {
            if (isAnimationPlaying)
            {
                // Pausing keeps the sequence for the next EnableAnimation, which resumes it with
                // Play.
                tweens.Pause();
            }
            base.DisableAnimation();
        }
    }
}
