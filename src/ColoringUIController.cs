/*
 * Drives the coloring screen controls. PaintImageGroup points every paint button at the group's
 * current stage, slides the palettes in and enables their buttons, and can move and zoom the main
 * camera to the group's pivot. The next and previous buttons appear once the stage is painted.
 * RestoreCamera tweens back to whatever RememberCameraParams last stored, so that call has to come
 * before the camera moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Zenject;

public class ColoringUIController : MonoBehaviour {

    [Inject]
    private ColoringGameController _gameController;
    [Inject(Id = "MainCamera")]
    private tk2dCamera _mainCamera;

    [SerializeField] private List<ColoringUIPaintButton> _paintLeftButtons;
    [SerializeField] private List<ColoringUIPaintButton> _paintRightButtons;
    [SerializeField] private ColoringUINextButton _nextButton;
    [SerializeField] private ColoringUIPreviousButton _previousButton;
    [SerializeField] private Transform _homeButton;
    [SerializeField] private Transform _cancelColoringButton;
    [SerializeField] private Transform _leftPalete;
    [SerializeField] private Transform _rightPalete;
    /// <summary>
    /// Both palettes slide to this local X unless the device is 4:3. On 4:3 the left palette goes
    /// to -_showPoint4x3 and the right to +_showPoint4x3.
    /// </summary>
    [SerializeField] private float _showPoint;
    /// <summary>
    /// When hidden, the left palette sits at -4.5 local X and the right at +4.5. OnEnable sets
    /// these positions directly and HideColoringButtons tweens to them.
    /// </summary>
    [SerializeField] private float _hidePoint = 4.5f;
    [SerializeField] private float _showPoint4x3 = 2f;

    private ColoringImageGroupController _currentImageGroupForPainting;
    public ColoringImageGroupController CurrentImageGroupForPainting {
        get { return _currentImageGroupForPainting; }
    }

    private Vector3 _cameraRememberedPos;
    /// <summary>
    /// Stays -1 until RememberCameraParams stores the camera's zoom factor.
    /// </summary>
    private float _cameraRememberedZoom = -1;
    /// <summary>
    /// MoveCamera sets this and RestoreCamera clears it, so a restore with no move before it does
    /// nothing.
    /// </summary>
    private bool _cameraMovedToObject;


    public Transform GetLeftPanelRandomButtonForTutorial()
    {

        return _paintLeftButtons.GetRandomItem().IconTransform;

    }

    public Transform GetRightPanelRandomButtonForTutorial()
    {

        return _paintRightButtons.GetRandomItem().IconTransform;

    }

    public Transform GetRandomButtonTransformForTutorial()
    {

        // ToList makes a new list, so AddRange does not grow the serialized left-button list.
        List<ColoringUIPaintButton> allPaintButtons = _paintLeftButtons.ToList();
        allPaintButtons.AddRange(_paintRightButtons);

        return allPaintButtons.GetRandomItem().IconTransform;
    }



    public void PaintImageGroup(ColoringImageGroupController group, Action onComplete = null) {
        _currentImageGroupForPainting = group;
        SetColoringButtonsData();
        // onComplete runs only when the right palette finishes sliding in, so it never fires for a
        // group with no MainImage.
        ShowColoringButtons(onComplete);
        // Without a pivot the camera stays where it is and the moved flag is not set.
        if (_currentImageGroupForPainting.CameraPivot != null) {
            MoveCamera(group.CameraPivot, group.CameraZoom);
        }

        // Unlike CheckPaintedImage, this shows only the next button, not the previous one.
        if (_currentImageGroupForPainting.IsCurrentStagePainted) {
            _nextButton.ShowButton();
        }

    }

    public void CheckPaintedImage () {
        if (_currentImageGroupForPainting.IsCurrentStagePainted) {
            _nextButton.ShowButton();
            // The previous button appears only when the stage is painted and an earlier stage
            // exists.
            if (_currentImageGroupForPainting.HasPreviousStage) {
                _previousButton.ShowButton();
            }
        }
    }

    private void SetColoringButtonsData() {
        _paintLeftButtons.ForEach(obj => {
            obj.SetPaintingImage(_currentImageGroupForPainting, _currentImageGroupForPainting.CurrentStage);
        });
        _paintRightButtons.ForEach(obj => {
            obj.SetPaintingImage(_currentImageGroupForPainting, _currentImageGroupForPainting.CurrentStage);
        });
    }

    private void ShowColoringButtons(Action onComplete = null) {
        var is4x3 = DeviceInfo.DeviceAspectRatio == DeviceAspectRatio.ratio_4x3;
        // The left palette shows when either image is present; the right palette needs MainImage.
        if (_currentImageGroupForPainting.SecondaryImage != null || _currentImageGroupForPainting.MainImage != null) {
            _leftPalete.DOLocalMoveX(is4x3 ? -_showPoint4x3 : _showPoint, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => {
                _paintLeftButtons.ForEach(obj => {
                    obj.Activate();
                });
            });
        }
        if (_currentImageGroupForPainting.MainImage != null) {
            _rightPalete.DOLocalMoveX(is4x3 ? _showPoint4x3 : _showPoint, 0.5f).SetEase(Ease.OutCubic).OnComplete(() => {
                _paintRightButtons.ForEach(obj => {
                    obj.Activate();
                });
                if (onComplete != null) {
                    onComplete();
                }
            });
        }
    }

    public void HideColoringButtons(Action onComplete = null, bool force = false) {
        // The buttons are disabled at once, before the palettes slide out, so they cannot be
        // tapped during the hide.
        _paintLeftButtons.ForEach(obj => {
            obj.Deactivate();
        });
        _paintRightButtons.ForEach(obj => {
            obj.Deactivate();
        });
        _nextButton.HideButton(force);
        // With force, any palette slide still running is killed first, and the hide then starts
        // from the palette's current position.
        if (force) {
            if (DOTween.IsTweening(_leftPalete)) {
                DOTween.Kill(_leftPalete);
            }
            if (DOTween.IsTweening(_rightPalete)) {
                DOTween.Kill(_rightPalete);
            }
        }
        _leftPalete.DOLocalMoveX(-_hidePoint, 0.5f).SetEase(Ease.Linear);
        _rightPalete.DOLocalMoveX(_hidePoint, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            if (onComplete != null) {
                onComplete();
            }
        });
    }


    public void ShowNextButton () {
        _nextButton.ShowButton();
    }

    public void HideNextButton (bool force = false) {
        _nextButton.HideButton(force);
    }

    public void ShowPreviousButton () {
        _previousButton.ShowButton();
    }

    public void HidePreviousButton (bool force = false) {
        _previousButton.HideButton(force);
    }

    /// <summary>
    /// Swaps the home button for the cancel button, so only one of the two is visible.
    /// </summary>
    public void ShowCancelColoringButton () {
        if (!_cancelColoringButton.gameObject.activeSelf) {
            _cancelColoringButton.gameObject.SetActive(true);
        }
        if (_homeButton.gameObject.activeSelf) {
            _homeButton.gameObject.SetActive(false);
        }
    }

    public void HideCancelColoringButton () {
        if (_cancelColoringButton.gameObject.activeSelf) {
            _cancelColoringButton.gameObject.SetActive(false);
        }
        if (!_homeButton.gameObject.activeSelf) {
            _homeButton.gameObject.SetActive(true);
        }
    }

    public void RememberCameraParams () {
        _cameraRememberedPos = _mainCamera.transform.position;
        _cameraRememberedZoom = _mainCamera.ZoomFactor;
    }

    private void MoveCamera (Transform pivot, float targetZoomFactor) {
        // Only x and y follow the pivot. The camera keeps its own z.
        var targetPosition = new Vector3(pivot.position.x, pivot.position.y, _mainCamera.transform.position.z);
        _mainCamera.transform.DOMove(targetPosition, 0.5f).SetEase(Ease.InOutQuad);
        // The tk2d zoom factor is tweened through a getter and setter over the same 0.5 s as the
        // move, so the zoom and the pan finish together.
        DOTween.To(() => {
            return _mainCamera.ZoomFactor;
        }, newZoomFactor => {
            _mainCamera.ZoomFactor = newZoomFactor;
        }, targetZoomFactor, 0.5f).SetEase(Ease.InOutQuad);
        _cameraMovedToObject = true;
    }

    public void RestoreCamera () {
        if (!_cameraMovedToObject) {
            return;
        }
        _mainCamera.transform.DOMove(_cameraRememberedPos, 0.5f).SetEase(Ease.InOutQuad);
        DOTween.To(() => {
            return _mainCamera.ZoomFactor;
        }, newZoomFactor => {
            _mainCamera.ZoomFactor = newZoomFactor;
        }, _cameraRememberedZoom, 0.5f).SetEase(Ease.InOutQuad);
        _cameraMovedToObject = false;
    }

    /// <summary>
    /// Each enable resets both palettes to the hidden offsets at once and disables their buttons.
    /// </summary>
    void OnEnable() {
        _paintLeftButtons.ForEach(obj => {
            obj.Deactivate();
        });
        _paintRightButtons.ForEach(obj => {
            obj.Deactivate();
        });
        _leftPalete.localPosition = Vector3.right * -_hidePoint;
        _rightPalete.localPosition = Vector3.right * _hidePoint;
    }
}
