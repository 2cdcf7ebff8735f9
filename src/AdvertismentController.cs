/*
 * Wraps one ad-provider behavior behind a singleton component that game code calls. On awake it
 * checks for an internet connection and retries every five seconds until the check succeeds. It
 * then installs an Appodeal-backed IAdBehavior, sets IsInitialized and raises OnAdvertismentInit.
 * Show, Hide and IsAvailable forward to that behavior after guarding against a missing behavior
 * and, for Show(AdType), a persisted ads-disabled flag. Events from the behavior are passed
 * through UnityThreadHelper.Dispatcher and re-raised from this controller's own events, so
 * subscribers never attach to the provider directly.
 */
using System;
using System.Runtime.CompilerServices;
using Advertisment;
using Advertisment.Additional;
using UnityEngine;

public class AdvertismentController : SingletonMonoBehaviour<AdvertismentController>, IAdBehavior
{
    #region Properties       

    /// <summary>
    /// Static, so every caller sees true once InitAds has run. It is set only there and never
    /// cleared.
    /// </summary>
    public static bool IsInitialized { get; private set; }

    /// <summary>
    /// The provider that every public call forwards to. It is null until InitAds or SetBehavior
    /// supplies one, and CheckAdBehavior guards against that.
    /// </summary>
    private IAdBehavior _adBehavior;

    private AdvertismentSoundSwitcher _soundSwitcher;

    private SerializedPrefsBool _adsDisabledPrefs;
    /// <summary>
    /// Created lazily on first access. The key is the constant passed through EncryptToBase64, not
    /// the plain text.
    /// </summary>
    private SerializedPrefsBool AdsDisabledPrefs
    {
        get
        {
            if (_adsDisabledPrefs == null)
                _adsDisabledPrefs = new SerializedPrefsBool("IS_ADS_DISABLED".EncryptToBase64());
            return _adsDisabledPrefs;
        }
    }
    /// <summary>
    /// Persisted switch read by Show(AdType): when true, that overload returns false without
    /// touching the behavior. The tagged Show overload does not consult it.
    /// </summary>
    public bool AdsDisabled
    {
        get { return AdsDisabledPrefs.Value; }
        set { AdsDisabledPrefs.Value = value; }
    }

    #endregion

    #region Events

    /// <summary>
    /// Вызывается при инициализации модуля рекламы
    /// </summary> 
    public event Action OnAdvertismentInit;

    /// <summary>
    /// Вызывается при загрузке рекламы
    /// </summary>
    public event Action<AdType> OnLoaded;

    /// <summary>
    /// Вызывается при ошибке при загрузке рекламы
    /// </summary>
    public event Action<AdType> OnFailedLoad;

    /// <summary>
    /// Вызывается при закрытии рекламы
    /// </summary>
    public event Action<AdType> OnClosed;

    /// <summary>
    /// Вызывается, когда реклама полностью отработан, до закрытия
    /// </summary>
    public event Action<AdType> OnFinished;

    /// <summary>
    /// Вызывается при показе рекламы
    /// </summary>
    public event Action<AdType> OnShowed;

    /// <summary>
    /// Вызывается при клике на рекламу
    /// </summary>
    public event Action<AdType> OnClicked;

    /// <summary>
    /// Вызывается при получении награды за просмотр
    /// </summary>
    public event OnRewardRecievedDelegate OnRewardRecieved;

    #endregion

    #region Methods
    private void OnReleaseResource()
    {
        UnsubscribeEvents();
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        // Must run before any handler fires, since every handler below queues its work through
        // UnityThreadHelper.Dispatcher.
        UnityThreadHelper.EnsureHelper();
        _soundSwitcher = new AdvertismentSoundSwitcher();
        // Ad initialization starts only after the connection check succeeds; see
        // CheckInternetConnectionYield.
        CheckInternetConnectionYield();
    }

    /// <summary>
    /// Проверяет наличие соединения с интернетом и вызывает метод инициализации модуля рекламы
    /// </summary>
    private void CheckInternetConnectionYield()
    {
        // On success InitAds runs. On failure, Unity's Invoke schedules this same method by name
        // after 5 seconds, so it keeps retrying until connected, and renaming the method stops the
        // retries silently. No lost-connection message is shown.
        InternetConnection.CheckConnection(InitAds,
            () => { Invoke("CheckInternetConnectionYield", 5);},
            InternetConnection.LostInternetMessage.none);
    }

    private void InitAds()
    {
        // Both flags are passed to the Appodeal behavior as false.
        bool testInApp = false, isTest = false;

        // Goes through SetBehavior so the new provider's events are wired to this controller's
        // handlers.
        SetBehavior(new AppodealAdBehavior(testInApp, isTest));

        IsInitialized = true;
        // Raised after IsInitialized is set, so listeners already see the flag as true.
        if (OnAdvertismentInit != null)
            OnAdvertismentInit();
    }

    /// <summary>
    /// Установить поведение для contoller
    /// </summary>
    /// <param name="newBehavior">Объект поведения, наследник IAdBehavior</param>
    public void SetBehavior(IAdBehavior newBehavior)
    {
        // A null behavior is logged and rejected, leaving the current behavior and its
        // subscriptions unchanged.
        if (newBehavior == null)
        {
            Debug.LogError("ADCONTROLLER: Can't set null behavior!");
            return;
        }

        // Detaches from the outgoing behavior first. Otherwise its events would keep reaching this
        // controller after replacement, and setting the same instance again would attach duplicate
        // handlers.
        UnsubscribeEvents();

        _adBehavior = newBehavior;

        SubscribeEvents();
    }

    #region Subscriptions

    private void SubscribeEvents()
    {
        if (_adBehavior == null)
            return;

        // This handler set must match UnsubscribeEvents exactly, or a replaced behavior keeps
        // calling into this controller.
        _adBehavior.OnClicked += OnClickedhandler;
        _adBehavior.OnClosed += OnClosedHandler;
        _adBehavior.OnFailedLoad += OnFailedLoadHandler;
        _adBehavior.OnFinished += OnFinishedHandler;
        _adBehavior.OnLoaded += OnLoadedHandler;
        _adBehavior.OnRewardRecieved += OnRewardRecievedHandler;
        _adBehavior.OnShowed += OnShowedHandler;
    }

    private void UnsubscribeEvents()
    {
        // Returns early on the first SetBehavior call, when no behavior has been set yet.
        if (_adBehavior == null)
            return;

        _adBehavior.OnClicked -= OnClickedhandler;
        _adBehavior.OnClosed -= OnClosedHandler;
        _adBehavior.OnFailedLoad -= OnFailedLoadHandler;
        _adBehavior.OnFinished -= OnFinishedHandler;
        _adBehavior.OnLoaded -= OnLoadedHandler;
        _adBehavior.OnRewardRecieved -= OnRewardRecievedHandler;
        _adBehavior.OnShowed -= OnShowedHandler;
    }

    #endregion

    #region AdController behavior

    /// <summary>
    /// Shared guard for Show, Hide and IsAvailable: logs an error and returns false when no
    /// behavior has been installed.
    /// </summary>
    private bool CheckAdBehavior()
    {
        if (_adBehavior == null)
        {
            Debug.LogError("ADCONTROLLER::can't hide Ad! behavior not initialized");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Доступна ли реклама подданного типа
    /// </summary>
    public bool IsAvailable(AdType adType)
    {
        // Top banner and None report as available without consulting the behavior, so they return
        // true even before initialization.
        if (adType == AdType.Banner_top || adType == AdType.None)
            return true;

        if (CheckAdBehavior())
            return _adBehavior.IsAvailable(adType);

        return false;
    }

    /// <summary>
    /// Показать рекламу подданного типа
    /// </summary>
    public bool Show(AdType adType)
    {
        // Checks run in this order: disabled flag, behavior present, then availability. For
        // example, with AdsDisabled true, Show(AdType.Rewarded) returns false and nothing is
        // shown.
        if (AdsDisabled)
            return false;     

        if (!CheckAdBehavior())
            return false;     

        if (!IsAvailable(adType))
            return false;     

        return _adBehavior.Show(adType);
    }

    /// <summary>
    /// Показать рекламу подданного типа, с тегом
    /// </summary>
    public bool Show(AdType adType, string tag)
    {   
        // Only AdType.Rewarded gets past this check. Every other type, Interstitial included,
        // returns false here.
        if (adType != AdType.Rewarded)
            return false;
        
        if (adType != AdType.Rewarded && adType != AdType.Interstitial)
            return false;
        
        if (!CheckAdBehavior())
            return false;
        
        if (!IsAvailable(adType))
            return false;
        
        return _adBehavior.Show(adType, tag);
    }

    /// <summary>
    /// Скрыть рекламу подданного типа
    /// </summary>
    public void Hide(AdType adType)
    {
        if (!CheckAdBehavior())
            return;

        _adBehavior.Hide(adType);
    }

    #endregion

    #region Event Handlers

    private void OnLoadedHandler(AdType adType)
    {
        // Each handler defers its log and its event raise through UnityThreadHelper.Dispatcher
        // instead of raising inline. The lambda captures adType, so the queued call reports the
        // type that was passed in.
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On loaded: {0}", adType.ToString()));

            if (OnLoaded != null)
                OnLoaded(adType);
        });
    }

    private void OnFailedLoadHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(()  =>
        {
            DebugMessage(string.Format("On failed load: {0}", adType.ToString()));

            if (OnFailedLoad != null)
                OnFailedLoad(adType);
        });
    }

    private void OnClosedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On closed: {0}", adType.ToString()));

            if (OnClosed != null)
                OnClosed(adType);
        });
    }

    private void OnFinishedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On finished: {0}", adType.ToString()));

            if (OnFinished != null)
                OnFinished(adType);
        });
    }

    private void OnShowedHandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On showed: {0}", adType.ToString()));

            if (OnShowed != null)
                OnShowed(adType);
        });
    }

    private void OnClickedhandler(AdType adType)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On click: {0}", adType.ToString()));

            if (OnClicked != null)
                OnClicked(adType);
        });
    }

    /// <summary>
    /// Follows the same pattern as the other handlers, but forwards the reward amount and tag, and
    /// logs only the tag.
    /// </summary>
    private void OnRewardRecievedHandler(int amount, string tag)
    {
        UnityThreadHelper.Dispatcher.Dispatch(() =>
        {
            DebugMessage(string.Format("On reward: {0}", tag));

            if (OnRewardRecieved != null)
                OnRewardRecieved(amount, tag);
        });
    }

    #endregion

    public static void DebugMessage(string msg)
    {
    }

    #endregion
}
