/*
 * Decides when to ask for a rating: after the first and after the fourth completed game, once
 * each.
 */
using UnityEngine;
using Zenject;

public class ColoringRateRequestChecker : IInitializable
{
    [Inject]
    private GameData _gameData;

    private const string lastShowCompletedGamesPrefsName = "Common.RateRequest.LastShowCompletedGames";
    private SerializedPrefsInt lastShowCompletedGames;

    private const string _requestPopupSuccessPrefsName = "Common.RateRequest.Success";
    private SerializedPrefsBool _requestPopupSuccess;

    public bool CheckRequest()
    {
        int completedGames = _gameData.CompletedGames;
        // Example: 4 completed games with 1 stored gives true. After RequestPopupWasShown stores
        // 4, the same count gives false, and 5 games gives false whatever is stored.
        if (completedGames == 1 && lastShowCompletedGames.Value != 1)
        {
            return true;
        }
        else if (completedGames == 4 && lastShowCompletedGames.Value != 4)
        {
            return true;
        }
        return false;
    }

    public void RequestPopupWasShown()
    {
        // Call this when the popup appears, or CheckRequest keeps returning true at the same
        // count.
        lastShowCompletedGames.Value = _gameData.CompletedGames;
    }

    public void RequestPopupCompleteSuccess()
    {
        _requestPopupSuccess.Value = true;
    }

    public void Initialize()
    {
        _requestPopupSuccess = new SerializedPrefsBool(_requestPopupSuccessPrefsName.EncryptToBase64(), false);
        // The stored count defaults to 0, so neither trigger is blocked when nothing has been
        // stored yet.
        lastShowCompletedGames = new SerializedPrefsInt(lastShowCompletedGamesPrefsName.EncryptToBase64(), 0);
    }
}
