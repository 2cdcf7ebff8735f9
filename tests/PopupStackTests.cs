using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Host.Build;

// Popups stack and block taps behind them, lower the music while open, and the device's back key
// closes the top one or asks to leave the game.
public class PopupStackTests
{
    private const string Popups = "ProjectContext/PopupCamera(Clone)";

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToLeave()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var manager = host.Find(Popups).GetComponent<PopupManager>();
        var music = host.Find("ProjectContext/SoundManager").GetComponentsInChildren<AudioSource>().Single(a => a.isPlaying);
        // The track's configured volume (a level left by an earlier host in this process, e.g. painting's, may still apply at start).
        var volume = (float)Get(music.GetComponent<SoundItemPoolObject>(), "_cachedVolume");

        host.Exec("tap UI/SettingsButton");
        host.Wait(0.8f);
        host.Exec("tap UI/SettingsButton");   // behind the open popup: its blocking collider takes the touch
        Assert.Contains("[host] tap UI/SettingsButton: not taken", host.Output);
        Assert.Equal(volume * 0.5f, music.volume, 3);
        host.Exec($"tap {Popups}/PopupSettings(Clone)/LanguageButton");   // settings slides out and is kept
        host.Wait(1.3f);
        Assert.Equal(PopupId.ChooseLanguage, manager.LastPopupId);
        Assert.False(host.Find($"{Popups}/PopupSettings(Clone)").activeSelf);

        host.Exec("key escape");
        host.Wait(1.1f);
        Assert.Null(host.Find($"{Popups}/PopupChooseLanguage(Clone)"));
        Assert.True(host.Find($"{Popups}/PopupSettings(Clone)").activeInHierarchy);
        Assert.Equal(PopupId.Settings, manager.LastPopupId);
        Assert.True(tk2dUIManager.Instance.InputEnabled);

        host.Exec("key escape");
        host.Wait(1.1f);
        Assert.False(manager.IsAnyPopupsOpened);
        Assert.Null(MNPopup.Current);
        Assert.Equal(volume, music.volume, 3);

        host.Exec("key escape");
        host.Exec("key escape");   // a second press while the dialog is open adds none
        Assert.Single(host.Output, l => l.StartsWith("[dialog] \"Attention\" \"Do you want to leave the game?\""));
        Assert.NotNull(MNPopup.Current);
        host.Exec("dialog 1");
        Assert.True(host.Quit);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }

    [Fact]
    public void NormalPopupBackFromUnderAFullscreenOneGetsItsDimming()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var manager = host.Find(Popups).GetComponent<PopupManager>();
        manager.ShowPopup(PopupId.Push, null, new Action(() => { }));
        host.Wait(1f);
        manager.ShowPopup(PopupId.Settings);
        host.Wait(1.5f);
        host.Exec($"tap {Popups}/PopupSettings(Clone)/LanguageButton");
        host.Wait(1.3f);

        host.Exec("key escape");   // the language popup closes: settings comes back, without dimming
        host.Wait(1.1f);
        host.Exec("key escape");   // settings closes: the push popup comes back, dimmed
        host.Wait(1.1f);
        Assert.Equal(PopupId.Push, manager.LastPopupId);
        Assert.Equal(0.7f, ((tk2dBaseSprite)Get(manager.PopupCamera, "dummySprite")).color.a, 2);
        host.Exec("tap UI/SettingsButton");
        Assert.Contains("[host] tap UI/SettingsButton: not taken", host.Output);
    }
}
