/*
 * Popup that offers to unlock content in exchange for watching a rewarded ad. From Start it polls
 * once a second, checking connectivity and rewarded-ad availability to show either the enabled or
 * the disabled ad button. After a successful ad show the button is greyed out and polling
 * restarts. A reward with the matching tag, or the content service reporting everything unlocked,
 * moves the injected purchase callback into the close slot and closes the popup, and OnDestroy
 * runs that slot.
 */
using System;
using Zenject;
using UnityEngine;

public class PopupWatchAds : PopupScreenWindow
{
	[Inject]
	IContentService _contentService;
	[Inject]
	PopupManager _popupManager;
	[Inject]
	Action OnPurchaseSuccessCallback;

	[SerializeField] Transform _adsButtonEnabled;
	[SerializeField] Transform _adsButtonDisabled;

	/// <summary>
	/// Filled only by a matching reward or a full unlock; OnDestroy runs it if it is set.
	/// </summary>
	Action OnPopupCloseCallback;

	private const string _rewardAdsTag = "Common.OpenPaintingForAds";

	void CheckAdsButton()
	{
		InternetConnection.CheckConnection(progressCallback: AdsCheckerInternetSuccess, failedCallback: AdsCheckerInternetFailed, lostMessage: InternetConnection.LostInternetMessage.none);
	}

	void AdsCheckerInternetSuccess()
	{
		if (AdvertismentController.Instance.IsAvailable(Advertisment.AdType.Rewarded))
		{
			// Exactly one of the two buttons ends up active, and SetActive is called only when the
			// state differs.
			if (_adsButtonDisabled.gameObject.activeSelf)
				_adsButtonDisabled.gameObject.SetActive(false);
				
			if (!_adsButtonEnabled.gameObject.activeSelf)
				_adsButtonEnabled.gameObject.SetActive(true);
		}
		else
		{
			if (!_adsButtonDisabled.gameObject.activeSelf)
				_adsButtonDisabled.gameObject.SetActive(true);

			if (_adsButtonEnabled.gameObject.activeSelf)
				_adsButtonEnabled.gameObject.SetActive(false);
		}
	}

	void AdsCheckerInternetFailed()
	{
		if (!_adsButtonDisabled.gameObject.activeSelf)
			_adsButtonDisabled.gameObject.SetActive(true);
			
		if (_adsButtonEnabled.gameObject.activeSelf)
			_adsButtonEnabled.gameObject.SetActive(false);
	}

	void WatchAdsButtonClick()
	{
		InternetConnection.CheckConnection(progressCallback: WatchAdsInternetSuccess, failedCallback: null, lostMessage: InternetConnection.LostInternetMessage.watchAds);
	}

	void WatchAdsInternetSuccess()
	{
		// Availability is checked again because it may have changed since the last poll.
		if (!AdvertismentController.Instance.IsAvailable(Advertisment.AdType.Rewarded))
			return;


		if (AdvertismentController.Instance.Show(Advertisment.AdType.Rewarded, _rewardAdsTag))
		{
			// Cancelling first keeps a single repeating CheckAdsButton running; the button shows
			// as disabled at once, and polling resumes with zero delay.
			CancelInvoke("CheckAdsButton");
			AdsCheckerInternetFailed();
			InvokeRepeating("CheckAdsButton", 0, 1f);
		}
	}

	void OnPurchaseSuccess()
	{
		if (_contentService.IsUnlockAll == false)
			return;
		
		OnPopupCloseCallback = OnPurchaseSuccessCallback;
		OnPurchaseSuccessCallback = null;

		_popupManager.ClosePopup();
	}

	void OnRewardRecieved(int amount, string rewardTag)
	{
		// The tag comparison ignores case using the current culture; rewards with any other tag
		// are logged and ignored.
		if (string.Equals(rewardTag, _rewardAdsTag, StringComparison.CurrentCultureIgnoreCase) == false)
		{
			Debug.Log("Fail" + _rewardAdsTag + " " + rewardTag);
			return;
		}

		Debug.Log("Win");
		// Same hand-off as OnPurchaseSuccess: the purchase callback becomes the one OnDestroy
		// runs.
		OnPopupCloseCallback = OnPurchaseSuccessCallback;
		OnPurchaseSuccessCallback = null;

		_popupManager.ClosePopup();
	}

	void OnEnable()
	{
		_contentService.OnUnlockAll += OnPurchaseSuccess;
		AdvertismentController.Instance.OnRewardRecieved += OnRewardRecieved;
	}

	void OnDisable()
	{
		_contentService.OnUnlockAll -= OnPurchaseSuccess;
		AdvertismentController.Instance.OnRewardRecieved -= OnRewardRecieved;
	}

	void OnDestroy()
	{
		if (OnPopupCloseCallback == null)
			return;

		OnPopupCloseCallback();
	}

    void Start()
    {                
        InvokeRepeating("CheckAdsButton", 0, 1f);
    }
}
