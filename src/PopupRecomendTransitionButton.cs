/*
 * Button that opens the chosen game's URL once the connection check succeeds. It logs a download
 * tap for the Picnic and shop colorings and then closes the popup.
 */
using Zenject;
using UnityEngine;
using System.Collections.Generic;

public class PopupRecomendTransitionButton : AbstractButton
{
    [Inject] private PopupManager _popupManager;
    [Inject] private GameData _gameData;

    protected override void ButtonAction()
    {
        // Logging and closing run right after this call, whatever the outcome of the check; only
        // opening the URL depends on it, and no failure callback is given.
        InternetConnection.CheckConnection(
            progressCallback: () => { Application.OpenURL(_gameData.CurrentGameURL()); }, 
            failedCallback: null, 
            lostMessage: InternetConnection.LostInternetMessage.transition); 

        if (_gameData.ChoosedColoring == ColoringID.Picnic)
        {
            // Logs "Location_{n}_Picnic" with n as the enum's integer value, plus
            // "Tap_download_Picnic".
            AnalyticsEventSender.LogEventToAppMetrica("GAME", new List<string> { string.Format("Location_{0}_{1}", (int)_gameData.ChoosedColoring, _gameData.ChoosedColoring.ToString()), string.Format("Tap_download_{0}", _gameData.ChoosedColoring.ToString()) });
        }

        if (_gameData.ChoosedColoring == ColoringID.shop)
        {
            AnalyticsEventSender.LogEventToAppMetrica("GAME", new List<string> { "Tap_download_Shop" });
        }

        _popupManager.ClosePopup();
    }
}
