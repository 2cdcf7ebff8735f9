/*
 * Plays a single flight for a parrot. On the first enable the bird is parented to the car, picking
 * on the group controller is turned off, and the wings are raised. When the raise finishes, a
 * flapping sequence, a path move and a body tilt start together. When the flapping ends, the wings
 * reset and picking is turned back on. Because anim is assigned only inside the callback, it stays
 * null until the first raise completes; once set it is never rebuilt, so later enables do nothing
 * here.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Coloring.Picnic
{
    public class ParrotAnimController : ColoringObjAnimController
    {
        [SerializeField] private Transform tail;
        [SerializeField] private Transform lWing;
        [SerializeField] private Transform rWing;
        [SerializeField] private Transform root;
        [SerializeField] private Transform car;
        [SerializeField] BoxCollider button;
        Sequence anim;
 
        [Header("Animation Settings")]
        [SerializeField] private float timeOfWay = 5f;
        [SerializeField] private float timeWingWave = 0.5f;
        [SerializeField] private float amplitudeY = 0.5f;
        [SerializeField] private float angleWing = 40f;
        [SerializeField] private float angleTail = 10f;
        [SerializeField] private List<Transform> way = new List<Transform>();
        [SerializeField] private ColoringImageGroupController _controller;

        protected override void EnableAnimation()
        {
            base.EnableAnimation();
            if (anim == null)
            {
                transform.SetParent(car);
                _controller.PickDisabled = true;
                //Animation Wings
                lWing.DOLocalRotate(new Vector3(0, 0, -angleWing), timeWingWave/2, RotateMode.LocalAxisAdd);
                rWing.DOLocalRotate(new Vector3(0, 0, angleWing), timeWingWave/2, RotateMode.LocalAxisAdd)
                    .OnComplete(
                        delegate
                        {
                            anim = DOTween.Sequence()
                            .Insert(0, root.DOLocalMoveY(root.localPosition.y + amplitudeY,timeWingWave/2).SetLoops(2,LoopType.Yoyo))
                            .Insert(0, lWing.DOLocalRotate(new Vector3(0, 0, angleWing * 2), timeWingWave / 2, RotateMode.LocalAxisAdd)
                                .SetLoops(2, LoopType.Yoyo))
                            .Insert(0, rWing.DOLocalRotate(new Vector3(0, 0, -angleWing * 2), timeWingWave / 2, RotateMode.LocalAxisAdd)
                                .SetLoops(2, LoopType.Yoyo))
                            .Insert(0, tail.DOLocalRotate(new Vector3(0, 0, angleTail), timeWingWave / 2, RotateMode.Fast)
                                .SetLoops(2, LoopType.Yoyo))
                            .SetLoops(Mathf.FloorToInt((timeOfWay-timeWingWave/2) / timeWingWave));
                            
                            anim.OnComplete(delegate
                            {
                                // Fast mode uses absolute angles, so the wings return to zero
                                // whatever their last swing was.
                                lWing.DOLocalRotate(Vector3.zero, timeWingWave/2, RotateMode.Fast);
                                rWing.DOLocalRotate(Vector3.zero, timeWingWave/2, RotateMode.Fast);
                                _controller.PickDisabled = false;
                            });
                            transform.DOLocalPath(
                                AnimationsFunc.AnimationWay.TransformToPos(way,true), timeOfWay, PathType.CatmullRom, PathMode.Ignore);
                            // Tilts the root to -15 degrees by halfway along the path and back by
                            // its end.
                            root.DOLocalRotate(new Vector3(0,0,-15), timeOfWay/2f, RotateMode.Fast).SetLoops(2,LoopType.Yoyo);
                        anim.Play();
                        });
                
            }
        }

        /// <summary>
        /// Disabling leaves any flight tweens running.
        /// </summary>
        protected override void DisableAnimation()
        {
            base.DisableAnimation();
        }
    }
}
