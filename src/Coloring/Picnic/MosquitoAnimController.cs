/*
 * Flies a mosquito along a curve through the waypoints in `way` while both wings flap. Three
 * endless tweens are made on the first enable and kept in one list, so later enables and disables
 * resume or pause them together.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class MosquitoAnimController : ColoringObjAnimController
    {
        [Header("Animation Settings")]
        [SerializeField] private float Speed = 1f;
        [SerializeField] private float wingsWaveTime = 3f;
        [SerializeField] private float wingsAngle = 40f;
        [SerializeField] private List<Transform> way ;

        private List<Tween> playingAnim;

        [SerializeField] private Transform lWing;
        [SerializeField] private Transform rWing;

        protected override void EnableAnimation()
        {
            base.EnableAnimation();
            if (playingAnim == null)
            {
                playingAnim = new List<Tween>();
                // PathMode.Ignore leaves the rotation unchanged. Incremental loops shift each lap
                // by the path's end minus its start, so an open path makes the mosquito drift
                // farther each lap. SetSpeedBased makes Speed units per second along the path.
                playingAnim.Add(transform.DOLocalPath(
                    AnimationsFunc.AnimationWay.TransformToPos(way,transform), Speed, PathType.CatmullRom, PathMode.Ignore)
                    .SetLoops(-1,LoopType.Incremental).SetEase(Ease.Linear).SetSpeedBased());
                // The wings rotate by opposite angles so they flap as mirror images; each swing
                // lasts wingsWaveTime and yoyo returns it.
                playingAnim.Add(lWing.DOLocalRotate(new Vector3(0, 0, -wingsAngle), wingsWaveTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Yoyo));
                playingAnim.Add(rWing.DOLocalRotate(new Vector3(0, 0, wingsAngle), wingsWaveTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
                    .SetLoops(-1, LoopType.Yoyo));
               
            }
            else
            {
                playingAnim.ForEach(delegate(Tween a)
                {
                    a.Play();
                });
            }
        }

        protected override void DisableAnimation()
        {
            if (isAnimationPlaying)
            {
                // The check is made before the base call, which comes last.
                playingAnim.ForEach(delegate(Tween a)
                {
                    a.Pause();
                });
            }
            base.DisableAnimation();
        }
    }
}
