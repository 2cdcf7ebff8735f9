/*
 * Reports time-based milestones to AppMetrica under the "BASE" event: lifetime play time at
 * startup, each session's length when a session is interrupted, and the time to the first purchase
 * and to the first fullscreen ad. Initialize hooks the timer, purchase and ad events, and Dispose
 * removes the same handlers. Every time is turned into minutes and put into a range bucket before
 * it is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;
using AppMetricaDictionary = System.Collections.Generic.Dictionary<string, object>;

public class AppTimerCounterReporter : IInitializable, IDisposable {

    [Inject]
    private Store.InAppDictionary _inAppDictionary;
    [Inject]
    private Store.InAppController _inAppController;
    [Inject]
    private AppTimeCounterService _timeCounterService;

    /// <summary>
    /// Set to true once the first purchase has been reported.
    /// </summary>
    private SerializedPrefsBool _firstInappEventSended;
    /// <summary>
    /// Opposite polarity: true means the first fullscreen ad has not been reported yet.
    /// </summary>
    private SerializedPrefsBool _firstFullScreenAD;

    private void ReportFirstFullScreenAd(Advertisment.AdType adType) {
        // Top banners and None are not counted as fullscreen ads. Any other ad type raised by
        // OnShowed qualifies.
        if (!_firstFullScreenAD.Value || adType == Advertisment.AdType.Banner_top || adType == Advertisment.AdType.None)
            return;

        // Buckets are: under 1 minute gives "1", then "1-3", "3-5", "5-10", "10-30" and "30+".
        // Example: 270 divided by 60 is 4.5, which lands in "3-5".
        float timeInMinutes = _timeCounterService.TotalSessionTimer / 60;

        AnalyticsEventSender.LogEventToAppMetrica("BASE", new List<string>() {
            "Time_to_1st_fullscreen_ads_(min)", timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+"
        });

        _firstFullScreenAD.Value = false;
    }

    private void ReportFirstInAppTime(Store.InAppProduct product) {
        if (_firstInappEventSended.Value)
            return;

        // Three items nest as {Time_to_buy_FV_(min): {bucket: productId}} in LogEventToAppMetrica.
        string productId = _inAppDictionary.GetObject(product).InAppId;
        float timeInMinutes = _timeCounterService.TotalSessionTimer / 60;

        AnalyticsEventSender.LogEventToAppMetrica("BASE", new List<string>() {
            "Time_to_buy_FV_(min)", timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+",
            productId
        });

        _firstInappEventSended.Value = true;
    }

    private void ReportTotalTimer(float totalTime) {
        float timeInMinutes = totalTime / 60;

        AnalyticsEventSender.LogEventToAppMetrica("BASE", new List<string>() {
            "Live_time_(min)", timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+"
        });
    }

    private void ReportSessionTimer(float sessionTime) {
        float timeInMinutes = sessionTime / 60;

        AnalyticsEventSender.LogEventToAppMetrica("BASE", new List<string>() {
            "Session_length_(min)", timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+"
        });
    }

    public void Initialize() {
        _timeCounterService.OnSessionInterrupt += ReportSessionTimer;
        _inAppController.OnPurchaseSuccesses += ReportFirstInAppTime;
        AdvertismentController.Instance.OnShowed += ReportFirstFullScreenAd;

        // The flags are created after subscribing. Their defaults are false and true, used when
        // nothing is stored under the key.
        _firstInappEventSended = new SerializedPrefsBool("Common.FirstInappComplete", false);
        _firstFullScreenAD = new SerializedPrefsBool("Common.FirstFullScreenAD", true);

        // The lifetime total is sent only when it exceeds 1, so no event is sent when no time has
        // been recorded yet.
        if (_timeCounterService.TotalSessionTimer > 1f)
            ReportTotalTimer(_timeCounterService.TotalSessionTimer);
    }

    public void Dispose() {
        _timeCounterService.OnSessionInterrupt -= ReportSessionTimer;
        _inAppController.OnPurchaseSuccesses -= ReportFirstInAppTime;
        AdvertismentController.Instance.OnShowed -= ReportFirstFullScreenAd;
    }

}
