/*
 * Plays a looping tap animation with DOTween. The hand moves from local y -0.2 back to its start
 * and then returns, through two yoyo loops. Over the first _time seconds the circle grows to scale
 * 1 and then snaps to zero. The sequence is built once in Awake, restarted from the beginning on
 * each enable, and paused and reset on disable.
 */
using DG.Tweening;
using UnityEngine;

public class ColoringTutorialHand : MonoBehaviour {
    [SerializeField] private Transform _handTransform;
    [SerializeField] private Transform _circleTransform;
    [SerializeField] private float     _time;

    // ReSharper disable InconsistentNaming
    private Sequence _animation;

    private void Awake() {
        // The sequence lasts 2 × _time, set by the hand's two yoyo loops; the circle tween covers
        // only the first half.
        _animation = DOTween
                        .Sequence()
                            .Append(_handTransform
                                        .DOLocalMoveY(-.2f, _time)
                                            .From()
                                                .SetEase(Ease.InOutSine)
                                                    .SetLoops(2, LoopType.Yoyo))
                            .Join(_circleTransform
                                    .DOScale(1, _time)
                                         .SetEase(Ease.InOutSine)
                                             .OnComplete(() => _circleTransform.localScale = Vector3.zero))
                        .SetLoops(-1);
    }

    private void OnEnable() {
        _animation.Restart();
    }

    private void OnDisable() {
        _animation.Pause();
        // Restores a resting pose, with hand x and y at 0 and z kept, and the circle hidden,
        // before the next Restart.
        _handTransform.localPosition = new Vector3(0, 0, _handTransform.localPosition.z);
        _circleTransform.localScale = Vector3.zero;
    }
}
