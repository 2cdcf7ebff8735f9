using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// Issue 14: popups stack, and the device's back key closes the top one or asks to leave the game.
public class PopupStackTests
{
    private const string Popups = "ProjectContext/PopupCamera(Clone)";

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToLeave()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var manager = host.Find(Popups).GetComponent<PopupManager>();

        host.Exec("tap UI/SettingsButton");
        host.Wait(0.8f);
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

        host.Exec("key escape");
        host.Exec("key escape");   // a second press while the dialog is open adds none
        Assert.Single(host.Output, l => l.StartsWith("[dialog] \"Attention\" \"Do you want to leave the game?\""));
        Assert.NotNull(MNPopup.Current);
        host.Exec("dialog 1");
        Assert.True(host.Quit);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
