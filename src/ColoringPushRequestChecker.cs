/*
 * Tracks, by completed-games count, when a push-permission request popup was shown and whether it
 * succeeded. CheckPushRequest returns false in every case.
 */
using UnityEngine;
using PushNotifications;
using Zenject;

public class ColoringPushRequestChecker : IPushRequestChecker, IInitializable
{
    [Inject]
    private GameData _gameData;

    private const string _lastShowCompletedGamesPrefsName = "Common.PushRequest.LastShowCompletedGames";
    private SerializedPrefsInt _lastShowCompletedGames;

    private const string _requestPopupSuccessPrefsName = "Common.PushRequest.Success";
    private SerializedPrefsBool _requestPopupSuccess;

    public bool CheckPushRequest()
    {
        return false;
    }

    public void RequestPopupWasShown()
    {
        // Stores the completed-games count at the moment the popup was shown.
        _lastShowCompletedGames.Value = _gameData.CompletedGames;
    }

    public void RequestPopupCompleteSuccess()
    {
        _requestPopupSuccess.Value = true;
    }

    public void Initialize()
    {
        // Preference keys are passed through EncryptToBase64 before use. Initialize must run
        // before the setters are called, which the non-lazy binding in GlobalInstaller provides.
        _requestPopupSuccess = new SerializedPrefsBool(_requestPopupSuccessPrefsName.EncryptToBase64(), false);
        _lastShowCompletedGames = new SerializedPrefsInt(_lastShowCompletedGamesPrefsName.EncryptToBase64(), 0);
    }
}
