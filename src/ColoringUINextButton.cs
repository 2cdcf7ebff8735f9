/*
 * Slides between _hideWP and _showWP and forwards presses, with a tap sound, to the coloring
 * controller's next handler. _mustShowButton records the latest request, so a show or hide that
 * arrives during a slide is not lost: when a slide completes, it starts the opposite slide if the
 * request has changed.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

public class ColoringUINextButton : AbstractButton {

    [Inject]
    private ColoringController _coloringController;
    [Inject]
    private ColoringUIController _uiController;
    [SerializeField] private Transform _showWP;
    [SerializeField] private Transform _hideWP;

    private Transform _catchedTransform;
    private bool _mustShowButton = false;
    private const float _buttonTweenerTime = 0.5f;
    private Tweener _buttonTweener;

    protected override void ButtonAction()
    {
        SoundManager.PlaySound("good_tap");
        _coloringController.NextButtonPressed();
    }

    public void ShowButton () {
        _mustShowButton = true;
        // Skipped if the button is already sliding or already shown. The collider turns on only
        // when a show slide ends.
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
        // Force kills the running slide, so the hide starts at once from wherever the button is.
        if (force) {
            if (DOTween.IsTweening(_catchedTransform)) {
                DOTween.Kill(_catchedTransform);
            }
        } else if (DOTween.IsTweening(_catchedTransform) || _catchedTransform.position == _hideWP.position) {
            return;
        }

        // The collider goes off as the hide starts, so the button cannot be pressed while it moves
        // away.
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
        // Starts at the hidden point with presses disabled.
        _catchedTransform.position = _hideWP.position;
    }
}
