/*
 * Loops a butterfly's wing flaps and flight path with DOTween, following the base controller's
 * enable and disable calls. The tweens are built on the first enable and kept in one list, so
 * later enables resume them and disables pause them instead of rebuilding.
 */
using System.Collections.Generic;
using AnimationsFunc;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class ButterflyAnimController : ColoringObjAnimController
    {
        [Header("Animation Setttings")]
        [SerializeField]
        private List<Transform> wings = new List<Transform>();
        [SerializeField]
        private float scale = 0.2f;
        [SerializeField]
        private float speedWings = 2f;
        [SerializeField]
        private float speedFly = 2f;
        [SerializeField]
        private List<Transform> way = new List<Transform>();
        List<Tween> tweens = new List<Tween>();

        protected override void EnableAnimation()
        {
            base.EnableAnimation();

            if (tweens.Count == 0)
            {

                wings.ForEach(a =>
                {
                    // This is a speed-based yoyo that never stops: each wing's x scale swings
                    // between its current width and that width times scale, with y and z set to 1.
                    tweens.Add(a.DOScale(new Vector3(a.localScale.x * scale, 1, 1), speedWings).SetSpeedBased().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic));
                });

                // Each waypoint is offset by this object's own local position, and the path is run
                // as an endless Catmull-Rom loop at speedFly units per second.
                tweens.Add(transform.DOLocalPath(AnimationWay.TransformToPos(way, transform), speedFly, PathType.CatmullRom, PathMode.Ignore, 10).SetSpeedBased().SetEase(Ease.Linear).SetLoops(-1));
            }
            else
            {
                tweens.ForEach(a => a.Play());
            }
        }

        protected override void DisableAnimation()
        {
            base.DisableAnimation();
            tweens.ForEach(a => a.Pause());
        }
    }
}
