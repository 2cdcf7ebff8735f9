/*
 * Ten seconds after the object is enabled or the bound UI item is released, scales the object to
 * _scale six times as a yoyo, ending back at its start, and then schedules itself again. A press
 * or a disable kills the tween, resets the scale and cancels the pending call.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonPulse : MonoBehaviour {
    
    [SerializeField] private tk2dUIItem _uiItem;

    [SerializeField] private float _scale = 1.1f;
    [SerializeField] private float _time = 0.3f;

    private void Pulse () {
        
        transform.DOScale(Vector3.one * _scale, _time).SetEase(Ease.InOutCubic)
            .SetLoops(6, LoopType.Yoyo)
            .OnComplete(() => Invoke("Pulse", 10f));
    }

    private void OnDown () {
        transform.DOKill();
        // The killed tween may have stopped partway through a pulse, so the scale is snapped back
        // here.
        transform.localScale = Vector3.one;
        CancelInvoke("Pulse");
    }

    private void OnRelease () {
        Invoke("Pulse", 10f);
    }

    private void OnEnable () {
        _uiItem.OnDown += OnDown;
        _uiItem.OnRelease += OnRelease;
        // Scheduled on every enable, since OnDisable cancels the pending pulse.
        Invoke("Pulse", 10f);
    }

    private void OnDisable () {
        _uiItem.OnDown -= OnDown;
        _uiItem.OnRelease -= OnRelease;
        transform.DOKill();
        transform.localScale = Vector3.one;
        CancelInvoke("Pulse");
    }
}
