/*
 * Opens the rate popup directly, picks two stars, checks that sending is unavailable without text,
 * then types feedback and sends it. The send must open exactly one mailto link carrying the text,
 * end voting and close every popup, with no dialog, exception or error printed.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The rate popup; a low rating turns into a feedback mail.
public class VotingTests
{
    private const string Window = "ProjectContext/PopupCamera(Clone)/PopupVoting(Clone)/Window";

    [Fact]
    public void TwoStarsAndATextSendAMailAndEndVoting()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var manager = host.Find("ProjectContext/PopupCamera(Clone)").GetComponent<PopupManager>();
        manager.ShowPopup(PopupId.Rate);   // as the chooser does after the first completed coloring
        host.Wait(0.4f);

        host.Exec($"tap {Window}/Stars/Star2");
        host.Wait(1.1f);
        Assert.True(host.Find($"{Window}/Stars/Star2/Filled").activeSelf);
        host.Exec($"tap {Window}/SendButtonDisabled");   // no send without a text
        Assert.False(host.Find($"{Window}/SendButton").activeSelf);

        host.Exec($"tap {Window}/Input");
        host.Exec("type More cats please");
        host.Exec($"tap {Window}/SendButton");
        host.Wait(0.5f);

        // Single fails if no mail link or more than one was opened; the body check expects the
        // spaces encoded as %20.
        var mail = host.Output.Single(l => l.StartsWith("[url] mailto:"));
        Assert.Contains("body=More%20cats%20please", mail);
        Assert.False(RateController.Instance.IsVotingAvailibale.Value);
        Assert.False(manager.IsAnyPopupsOpened);
        Assert.DoesNotContain(host.Output, l => l.StartsWith("[dialog]") || l.StartsWith("[exception]") || l.StartsWith("[error]"));
    }
}
