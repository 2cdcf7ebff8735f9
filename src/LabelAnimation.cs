/*
 * Rocks the object endlessly about local Z: +angle/2 over a quarter of time, -angle over half,
 * then +angle/2 over the last quarter. Each cycle ends where it started; the defaults swing 5°
 * each way every 2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class LabelAnimation : MonoBehaviour {

    [SerializeField] private float angle = 10f;
    [SerializeField] private float time = 2;

    void Start () {
        DOTween.Sequence().Append(transform.DOLocalRotate(new Vector3(0, 0, angle/2), time/4, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine))
            .Append(transform.DOLocalRotate(new Vector3(0, 0, -angle), time/2, RotateMode.LocalAxisAdd).SetEase(Ease.InOutSine))
            .Append(transform.DOLocalRotate(new Vector3(0, 0, angle/2), time/4, RotateMode.LocalAxisAdd).SetEase(Ease.InSine))
            .SetLoops(-1).Play();
    }

}
