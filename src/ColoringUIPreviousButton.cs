/*
 * Slides between _hideWP and _showWP like the next button and forwards presses, without a sound,
 * to the coloring controller's previous handler. _mustShowButton keeps the latest show or hide
 * request so that a slide's completion can reverse direction when the request changed mid-slide.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class ColoringUIPreviousButton : AbstractButton {

    [Inject]
    private ColoringController _coloringController;
    [SerializeField] private Transform _showWP;
    [SerializeField] private Transform _hideWP;

    private Transform _catchedTransform;
    private bool _mustShowButton = false;
    private const float _buttonTweenerTime = 0.5f;
    private Tweener _buttonTweener;

    protected override void ButtonAction()
    {
        _coloringController.PreviousButtonPressed();
    }

    public void ShowButton () {
        _mustShowButton = true;
        // Skipped if the button is already sliding or already shown. Presses are enabled only
        // after the show slide completes.
        if (DOTween.IsTweening(_catchedTransform) || _catchedTransform.position == _showWP.position) {
            return;
        }

        _catchedTransform.DOMove(_showWP.position, _buttonTweenerTime).SetEase(Ease.OutCubic).OnComplete (() => {
            if (!_mustShowButton) {
                HideButton(false);
            } else {
                Collider.enabled = true;
            }
        });
    }

    public void HideButton (bool force) {
        _mustShowButton = false;
        // Force kills the running slide so that the hide starts right away.
        if (force) {
            if (DOTween.IsTweening(_catchedTransform)) {
                DOTween.Kill(_catchedTransform);
            }
        } else if (DOTween.IsTweening(_catchedTransform) || _catchedTransform.position == _hideWP.position) {
            return;
        }

        // Presses are disabled as soon as the hide begins.
        _catchedTransform.DOMove(_hideWP.position, _buttonTweenerTime).OnStart(() => {
            Collider.enabled = false;
        }).SetEase(Ease.Linear).OnComplete (() => {
            if (_mustShowButton) {
                ShowButton();
            }
        });
    }

    protected override void Awake()
    {
        base.Awake();
        _catchedTransform = transform;
        Collider.enabled = false;
        // Starts hidden and unpressable.
        _catchedTransform.position = _hideWP.position;
    }
}
