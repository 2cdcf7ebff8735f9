/*
 * Decline button of the push request popup. It logs the session time in minutes, bucketed into
 * ranges, together with a "no" answer, and then performs the inherited close-button action.
 */
using Zenject;
using System.Collections.Generic;

public class PopupPushRequestNoButton : PopupCloseButton
{
    [Inject] private AppTimeCounterService _timeCounterService;

    protected override void ButtonAction()
    {
        var timeInMinutes = _timeCounterService.TotalSessionTimer / 60f;

        List<string> parameters = new List<string>();
        parameters.Add("Time_to_show_Push_(min)");
        // For example, 240 seconds is 4 minutes, which falls in "3-5".
        parameters.Add(timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+");
        parameters.Add("no");
        AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);

        base.ButtonAction();
    }
}
