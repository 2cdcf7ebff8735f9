/*
 * Maps the Escape key, which Unity also raises for the Android back button, to the most relevant
 * back action in the current scene. LevelChanger's load-screen events toggle a flag that blocks
 * handling while a scene loads.
 */
using UnityEngine;
using Zenject;

public class BackButtonController : IInitializable, System.IDisposable, ITickable
{
    [Inject]
    private LevelChanger _levelChanger;
    [Inject]
    private PopupManager _popupManager;

    /// <summary>
    /// Optional bindings may be null in scenes that lack them, which is why each one is
    /// null-checked before use.
    /// </summary>
    [InjectOptional]
    private ColoringController _coloringController;

    [InjectOptional(Id = "BackButton")]
    private tk2dUIItem _backButton;
    [InjectOptional(Id = "CloseAppButton")]
    private tk2dUIItem _closeAppButton;

    private bool _isSceneLoading;

    public void Initialize()
    {
        _levelChanger.OnLoadScreenShow += OnStartLoadScene;
        _levelChanger.OnLoadScreenHide += OnEndLoadScene;
    }

    public void Dispose()
    {
        _levelChanger.OnLoadScreenShow -= OnStartLoadScene;
        _levelChanger.OnLoadScreenHide -= OnEndLoadScene;
    }

    private void OnStartLoadScene()
    {
        _isSceneLoading = true;
    }

    private void OnEndLoadScene()
    {
        _isSceneLoading = false;
    }

    void OnBackButtonPressed()
    {
        if (_isSceneLoading)
            return;

        // Priority order: close the top popup, then cancel painting, then press the scene's back
        // button, and otherwise the close-app button. Only one of these runs per press.
        if (_popupManager.IsAnyPopupsOpened)
        {
            _popupManager.ClosePopup();
        }
        else if (_coloringController != null && _coloringController.IsPaintingInProgress)
        {
            _coloringController.CancelPaintButtonPressed();
        }
        else if (_backButton != null)
        {
            _backButton.SimulateClick();
        }
        else if (_closeAppButton != null)
        {
            _closeAppButton.SimulateClick();
        }
    }

    public void Tick()
    {
        // GetKeyUp fires once on release, so holding the key does not repeat the action.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
    }
}
