// Stand-in for the Appodeal ad network behind Advertisment.IAdBehavior: no ad is ever available.
using System;

namespace Advertisment
{
    public class AppodealAdBehavior : IAdBehavior
    {
        public AppodealAdBehavior(bool testInApp, bool isTest) { }
        public event Action<AdType> OnLoaded, OnFailedLoad, OnClosed, OnFinished, OnShowed, OnClicked;
        public event OnRewardRecievedDelegate OnRewardRecieved;
        public bool IsAvailable(AdType adType) => false;
        public bool Show(AdType adType) => false;
        public bool Show(AdType adType, string tag) => false;
        public void Hide(AdType adType) { }
    }
}
