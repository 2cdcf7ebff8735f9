/*
 * Accept button of the push request popup. It tells the request checker the request succeeded,
 * confirms push with the push controller, logs the bucketed session time with a "yes" answer and
 * closes the current popup.
 */
using Zenject;
using System.Collections.Generic;

public class PopupPushRequestYesButton : AbstractButton 
{
    [Inject] private PopupManager _popupManager;
    [Inject] private ColoringPushController _pushController;
    [Inject] private ColoringPushRequestChecker _pushRequestChecker;
    [Inject] private AppTimeCounterService _timeCounterService;

    protected override void ButtonAction()
    {
        _pushRequestChecker.RequestPopupCompleteSuccess();
        _pushController.PushRequestConfirm();

        var timeInMinutes = _timeCounterService.TotalSessionTimer / 60f;

        List<string> parameters = new List<string>();
        parameters.Add("Time_to_show_Push_(min)");
        // The buckets use strict less-than, so exactly 3.0 minutes falls in "3-5", not "1-3".
        parameters.Add(timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+");
        parameters.Add("yes");
        AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);

        _popupManager.ClosePopup();
    }
}
