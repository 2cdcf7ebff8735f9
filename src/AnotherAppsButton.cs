/*
 * Button that checks the internet connection and, if it succeeds, logs a "tap_other_games" event
 * and opens ServicesIds.PublucherURL.
 */
using SmartLocalization;
using UnityEngine;
using Zenject;

public class AnotherAppsButton : AbstractButton
{
    #region dependencies
    [Inject]
    private readonly IContentService _contentService;
    [Inject]
    private readonly PopupManager _popupManager;
    #endregion

    protected override void ButtonAction()
    {
        // Transition runs only through the success callback. No failure callback is passed.
        InternetConnection.CheckConnection(InternetSuccesses, null, InternetConnection.LostInternetMessage.transition);
    }

    void InternetSuccesses() {
        Transition();
    }

    void Transition()
    {
        AnalyticsEventSender.LogEventToAppMetrica("tap_other_games");
        // The link is opened only on iOS and Android players, so a tap in the editor or on desktop
        // just logs the event.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
			Application.OpenURL(ServicesIds.PublucherURL);
        }
    }
}
