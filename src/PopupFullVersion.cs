/*
 * Shows the full-version offer popup and logs analytics about how it is shown and bought. Each
 * show increments a counter saved in preferences, and the session time is logged only the first
 * time the popup ever appears. While the popup is enabled it listens for the content service's
 * unlock-all event. OnDestroy runs whatever callback is left in the close slot, so after a
 * purchase the purchase callback runs instead of the plain close one.
 */
using System.Collections.Generic;
using System;
using Zenject;
using SmartLocalization;

public class PopupFullVersion : PopupScreenWindow
{
	[Inject]
	IContentService _contentService;
	[Inject]
	AppTimeCounterService _timeCounterService;
	[Inject]
	PopupManager _popupManager;
	[InjectOptional]
	Action OnPopupCloseCallback;
	[InjectOptional]
	Action OnPurchaseSuccessCallback;

	SerializedPrefsInt _showCounter;
	SerializedPrefsBool _isFirstShow;

	void OnPurchaseSuccess()
	{
		// The event can fire without a full unlock; in that case the popup stays open and nothing
		// is logged.
		if (_contentService.IsUnlockAll == false)
		{
			return;
		}

		// OnDestroy runs the close slot, so moving the purchase callback there makes it the one
		// that runs; nulling the source keeps it from being handed over twice.
		OnPopupCloseCallback = OnPurchaseSuccessCallback;
		OnPurchaseSuccessCallback = null;

		var parameters = new List<string>();
		parameters.Add("Number_FV_popup_to_buy_(N)");
		// Buckets the saved show count: for example, 4 shows gives "3-5" and 31 or more gives
		// "31+".
		parameters.Add(_showCounter.Value <= 1 ? "1" : _showCounter.Value <= 2 ? "2" : _showCounter.Value <= 5 ? "3-5" : _showCounter.Value <= 10 ? "6-10" : _showCounter.Value <= 30 ? "11-30" : "31+");
		AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);

		_popupManager.ClosePopup();
	}

	protected override void OnShow(Action callback)
	{
		_showCounter = new SerializedPrefsInt ("Common.PopupFullVersion.ShowCounter", 0);
		_showCounter.Value++;

		_isFirstShow = new SerializedPrefsBool ("Common.PopupFullVersion.FirstShow", true);
		if (_isFirstShow.Value)
		{
			var timeInMinutes = _timeCounterService.TotalSessionTimer / 60f;
			List<string> parameters = new List<string>();
			parameters.Add("Show_1st_FV_popup_(min)");
			parameters.Add(timeInMinutes < 1 ? "1" : timeInMinutes < 3 ? "1-3" : timeInMinutes < 5 ? "3-5" : timeInMinutes < 10 ? "5-10" : timeInMinutes < 30 ? "10-30" : "30+");
			AnalyticsEventSender.LogEventToAppMetrica("BASE", parameters);

			_isFirstShow.Value = false;
		}
		
		base.OnShow(callback);
	}

	void OnEnable()
	{
		_contentService.OnUnlockAll += OnPurchaseSuccess;
	}
	
	void OnDisable()
	{
		_contentService.OnUnlockAll -= OnPurchaseSuccess;
	}
	
	void OnDestroy()
	{
		if (OnPopupCloseCallback == null)
		{
			return;
		}
		OnPopupCloseCallback();
	}
}
