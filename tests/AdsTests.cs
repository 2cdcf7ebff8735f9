using System;
using System.IO;
using Advertisment;
using Host;
using UnityEngine;
using Xunit;

// The ad network starts once there is a connection; the watch-ads popup waits for its own reward.
public class AdsTests
{
    private static string NewDataDir() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    [Fact]
    public void AdsStartOnlyOnceTheNetworkIsBack()
    {
        var host = new GameHost();
        Environment.SetEnvironmentVariable("COLORING_NETWORK", "off");   // the device starts without a connection
        try { host.Start(NewDataDir()); }
        finally { Environment.SetEnvironmentVariable("COLORING_NETWORK", null); }
        host.Wait(0.5f);
        Assert.DoesNotContain("[ad] init", host.Output);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[dialog]"));   // the check asks nobody

        host.Exec("network on");
        host.Wait(5.2f);   // the next check, 5 s after the failed one
        Assert.Single(host.Output, "[ad] init");
        Assert.True(AdvertismentController.IsInitialized);
    }

    // An ad network that has a rewarded ad and pays out when the test says so.
    private class PayingNetwork : IAdBehavior
    {
#pragma warning disable CS0067   // this network raises only rewards
        public event Action<AdType> OnLoaded, OnFailedLoad, OnClosed, OnFinished, OnShowed, OnClicked;
#pragma warning restore CS0067
        public event OnRewardRecievedDelegate OnRewardRecieved;
        public bool IsAvailable(AdType adType) => adType == AdType.Rewarded;
        public bool Show(AdType adType) => false;
        public bool Show(AdType adType, string tag) => false;
        public void Hide(AdType adType) { }
        public void Reward(string tag) => OnRewardRecieved?.Invoke(1, tag);
    }

    [Fact]
    public void WatchAdsPopupClosesOnItsOwnRewardAndThenUnlocks()
    {
        var host = new GameHost();
        host.Start(NewDataDir());
        const string window = "ProjectContext/PopupCamera(Clone)/PopupWatchAds(Clone)/Window";
        var unlocked = false;
        var manager = host.Find("ProjectContext/PopupCamera(Clone)").GetComponent<PopupManager>();
        manager.ShowPopup(PopupId.WatchAds, null, new Action(() => unlocked = !manager.IsAnyPopupsOpened));
        host.Wait(0.3f);
        Assert.True(host.Find($"{window}/AdsButtonDisabled").activeSelf);   // the stand-in network has no ad
        Assert.False(host.Find($"{window}/AdsButton").activeSelf);

        var network = new PayingNetwork();
        AdvertismentController.Instance.SetBehavior(network);
        host.Wait(1.1f);   // the next poll sees the ad
        Assert.True(host.Find($"{window}/AdsButton").activeSelf);

        network.Reward("Common.OtherReward");
        host.Wait(0.5f);
        Assert.True(manager.IsAnyPopupsOpened);
        network.Reward("common.openpaintingforads");   // its own tag, in any case
        Assert.True(manager.IsAnyPopupsOpened);         // events reach the game in the next frame
        host.Wait(0.5f);
        Assert.False(manager.IsAnyPopupsOpened);
        Assert.True(unlocked);   // run once the popup was gone
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
