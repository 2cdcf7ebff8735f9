using System;

namespace Advertisment
{
    public enum AdType
    {
        None,
        Banner_top,
        Interstitial,
        Rewarded
    }

    public delegate void OnRewardRecievedDelegate(int amount, string tag);

    /// <summary>
    /// An ad network as the controller uses it. Events may arrive on another thread.
    /// </summary>
    public interface IAdBehavior
    {
        event Action<AdType> OnLoaded;
        event Action<AdType> OnFailedLoad;
        event Action<AdType> OnClosed;
        event Action<AdType> OnFinished;
        event Action<AdType> OnShowed;
        event Action<AdType> OnClicked;
        event OnRewardRecievedDelegate OnRewardRecieved;

        bool IsAvailable(AdType adType);
        bool Show(AdType adType);
        bool Show(AdType adType, string tag);
        void Hide(AdType adType);
    }
}
