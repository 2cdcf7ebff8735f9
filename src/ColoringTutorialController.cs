/*
 * Shows a tutorial hand over a suggested target once the user has been idle for _showHelpTime
 * seconds, and hides it again on the next touch, click, open popup or screen transition. Update
 * drives the idle timer and calls ShowHelp or HideHelp. The coloring controller's transition
 * events set a flag that Update treats as activity. ShowHelp picks a UI button while painting is
 * in progress and an unpainted scene object otherwise. Both methods share _helpInProgress, so each
 * does its work once per idle cycle.
 */
using UnityEngine;
using Zenject;

public class ColoringTutorialController : MonoBehaviour {
    [Inject] private PopupManager           _popupManager;
    [Inject] private ColoringController     _coloringController;
    [Inject] private ColoringUIController   _uiController;
    
    [SerializeField] private Transform _tutorialObject;
    /// <summary>
    /// Idle seconds before help appears; with the default 10 at 60 fps that is about 600 frames
    /// without input.
    /// </summary>
    [SerializeField] private float     _showHelpTime = 10f;
    
    private float _currentUserIdleTime;
    /// <summary>
    /// Set by every ShowHelp that gets past its first check, even when nothing was shown, so Update
    /// does not call ShowHelp again each frame; only HideHelp clears it.
    /// </summary>
    private bool  _helpInProgress;
    private bool  _screenTransitionInProgress;
    
    public void ShowHelp() {
        if(_helpInProgress) {
            return;
        }
        if(_coloringController.IsPaintingInProgress) {
            var group = _uiController.CurrentImageGroupForPainting;
            
            // A finished stage still sets the flag without showing the hand, so nothing more
            // happens until activity runs HideHelp.
            if(group.IsCurrentStagePainted) {
                
                _helpInProgress = true;
                return;
            }
            
            var mainImage = group.MainImage;
            var secondImage = group.SecondaryImage;
            // When both images are painted, both blocks run and the right-panel position and layer
            // overwrite the left-panel ones.
            if((mainImage != null && mainImage.IsPainted) || (secondImage != null && secondImage.IsPainted)) {
                if(mainImage != null && mainImage.IsPainted) {
                    var leftPanelButton = _uiController.GetLeftPanelRandomButtonForTutorial();
                
                    // The hand sits one unit toward negative z from the button and takes the
                    // button's layer through SetLayerRecursively.
                    _tutorialObject.transform.position = leftPanelButton.position - Vector3.forward;
                    _tutorialObject.gameObject.SetLayerRecursively(leftPanelButton.gameObject.layer);
                }

                if(secondImage != null && secondImage.IsPainted) {
                    var rightPanelButton = _uiController.GetRightPanelRandomButtonForTutorial();
                
                    _tutorialObject.transform.position = rightPanelButton.position - Vector3.forward;
                    _tutorialObject.gameObject.SetLayerRecursively(rightPanelButton.gameObject.layer);
                }
            }else {
                var buttonTransform = _uiController.GetRandomButtonTransformForTutorial();
                
                _tutorialObject.transform.position = buttonTransform.position - Vector3.forward;
                _tutorialObject.gameObject.SetLayerRecursively(buttonTransform.gameObject.layer);
            }
        }else {
            var notPaintedObject = _coloringController.GetRandomNotPaintedObject();
        
            // Nothing left to paint: the flag is set anyway so the search is not repeated every
            // frame.
            if(notPaintedObject == null) {
                _helpInProgress = true;
                return;
            }
        
            // Scene objects get a 45-unit offset toward negative z, unlike the single unit used
            // for UI buttons.
            _tutorialObject.transform.position = notPaintedObject.position - Vector3.forward * 45;
            _tutorialObject.gameObject.SetLayerRecursively(notPaintedObject.gameObject.layer);
        }

        if(!_tutorialObject.gameObject.activeSelf) {
            _tutorialObject.gameObject.SetActive(true);
        }
        _helpInProgress = true;
    }

    public void HideHelp() {
        if(!_helpInProgress) {
            return;
        }
        
        if(_tutorialObject.gameObject.activeSelf) {
            _tutorialObject.gameObject.SetActive(false);
        }
        _helpInProgress = false;
        // Resetting here makes the next idle period count from zero after any activity.
        _currentUserIdleTime = 0;
    }

    private void ScreenTransitionStarted() {
        _screenTransitionInProgress = true;
    }

    private void ScreenTransitionComplete() {
        _screenTransitionInProgress = false;
    }
    
    /// <summary>
    /// Paired with OnDisable, so a disabled controller stops hearing transition events;
    /// _coloringController must already be injected when this runs.
    /// </summary>
    private void OnEnable() {
        _coloringController.OnScreenTransitionStarted  += ScreenTransitionStarted;
        _coloringController.OnScreenTransitionComplete += ScreenTransitionComplete;
    }

    private void OnDisable() {
        _coloringController.OnScreenTransitionStarted  -= ScreenTransitionStarted;
        _coloringController.OnScreenTransitionComplete -= ScreenTransitionComplete;
    }
    
    private void Start() {
        if(_tutorialObject.gameObject.activeSelf) {
            _tutorialObject.gameObject.SetActive(false);
        }
    }

    private void Update() {
        // touchCount stays above zero while a finger rests on the screen, but GetMouseButtonDown
        // is true only on the press frame, so idle time grows again while a mouse button is held.
        if(Input.touchCount > 0 || Input.GetMouseButtonDown(0) || _popupManager.IsAnyPopupsOpened || _screenTransitionInProgress) {
            _currentUserIdleTime = 0;
            
            HideHelp();
            
            return;
        } else {
            _currentUserIdleTime += Time.deltaTime;

            // Example: at _showHelpTime 10, ShowHelp runs on the first frame where the summed
            // deltaTime reaches 10.
            if(!_helpInProgress && _currentUserIdleTime >= _showHelpTime) {
                ShowHelp();
            }
        }
    }
}
