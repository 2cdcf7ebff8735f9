/*
 * Makes a player character dance and ride off in a car when its coloring animation is enabled. The
 * first enable builds an endless squash-and-tilt sequence on root and reparents this object under
 * car. It then moves the object along the way points and blocks picking on _controller until the
 * path tween completes. Later enables only restart the dance. Every enable plays the particles.
 * Disabling pauses the dance, stops the particles and resets root's rotation and scale.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimaController : Coloring.Picnic.ColoringObjAnimController
{
    [Header("Animation Settings")]
    [SerializeField]
    private Transform root;
    [SerializeField]
    private List<Transform> way;
    [SerializeField]
    private float danceAngle = 20f;
    [SerializeField]
    private float danceScaler = 1.5f;
    [SerializeField]
    private float timeToDance = 2f;
    [SerializeField]
    private float timeToWay = 2f;
    [SerializeField]
    private Transform car;
    [SerializeField]
    private BoxCollider button;
    [SerializeField]
    private ParticleSystem particles;

    Sequence animationDance;
    [SerializeField]
    private ColoringImageGroupController _controller;

    protected override void EnableAnimation()
    {
        base.EnableAnimation();

        if (animationDance == null)
        {
            _controller.PickDisabled = true;
            // With timeToDance at 2, each tween lasts 1 s and yoyos twice, so each half takes 2 s.
            // The first half tilts to -danceAngle and the second to +danceAngle, while scale y
            // goes to danceScaler and back in each half. A full cycle takes 4 s.
            animationDance = DOTween.Sequence().Append(root.DOScaleY(danceScaler, timeToDance / 2f).SetLoops(2, LoopType.Yoyo))
                                    .Join(root.DOLocalRotate(new Vector3(0, 0, -danceAngle), timeToDance / 2f).SetLoops(2, LoopType.Yoyo))
                                    .Append(root.DOScaleY(danceScaler, timeToDance / 2f).SetLoops(2, LoopType.Yoyo))
                                    .Join(root.DOLocalRotate(new Vector3(0, 0, danceAngle), timeToDance / 2f).SetLoops(2, LoopType.Yoyo))
                                    .SetLoops(-1);

            this.transform.SetParent(car);
            // The reparenting happens first, so the path is read in car's local space.
            // PathMode.Ignore leaves the rotation alone.
            this.transform.DOLocalPath(AnimationsFunc.AnimationWay.TransformToPos(way), timeToWay, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.Linear).OnComplete(() => { _controller.PickDisabled = false; });
            animationDance.Play();
        }
        else
        {
            animationDance.Restart();
        }
        particles.Play();
    }

    protected override void DisableAnimation()
    {
        base.DisableAnimation();
        // Skipped before the first enable, when there is no dance to pause.
        if (animationDance != null)
        {
            particles.Stop();
            animationDance.Pause();
            root.localRotation = Quaternion.Euler(Vector3.zero);
            root.localScale = new Vector3(1, 1, 1);
        }
    }
}
