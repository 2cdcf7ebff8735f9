// Stand-in for the Appodeal ad network behind Advertisment.IAdBehavior: no ad is ever available. Not its code; written from this game's callers.
using System;
using UnityEngine;

namespace Advertisment
{
    /// <summary>No ad ever loads, so Show is always refused and no event is ever raised.</summary>
    public class AppodealAdBehavior : IAdBehavior
    {
        public AppodealAdBehavior(bool testInApp, bool isTest)
        {
            Engine.Print("[ad] init");
        }

        public event Action<AdType> OnLoaded, OnFailedLoad, OnClosed, OnFinished, OnShowed, OnClicked;
        public event OnRewardRecievedDelegate OnRewardRecieved;

        public bool IsAvailable(AdType adType) => false;

        public bool Show(AdType adType)
        {
            Engine.Print($"[ad] show {adType} refused");
            return false;
        }

        public bool Show(AdType adType, string tag) => Show(adType);

        public void Hide(AdType adType) => Engine.Print($"[ad] hide {adType}");
    }
}
