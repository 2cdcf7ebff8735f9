/*
 * Starts a game host on a fresh temporary data directory, pauses it, and checks the scheduled
 * notifications against the English language file, then resumes and expects the schedule emptied
 * and a cancel-all logged.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Host;
using Newtonsoft.Json.Linq;
using Xunit;

// Reminders are scheduled while the game is in the background and cancelled when it comes back.
public class ReminderTests
{
    [Fact]
    public void PauseSchedulesSixRemindersFromTheLanguageFileAndResumeCancelsThem()
    {
        var host = new GameHost();
        host.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        var texts = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Localization/Text/en.json")))["TextValues"];

        host.Exec("pause");
        var days = new[] { 1, 3, 7, 14, 21, 30 };
        // Delays are rounded to whole days and compared in order, so exactly six reminders must be
        // scheduled in this sequence.
        Assert.Equal(days, NotificationManager.Scheduled.Select(n => (int)Math.Round(n.Delay.TotalDays)));
        for (var i = 0; i < days.Length; i++)
        {
            var n = NotificationManager.Scheduled[i];
            Assert.Equal((string)texts["Common.AppName"], n.Title);
            // Each message must match one of two variants keyed by the day padded to two digits,
            // e.g. day 7 gives Service.Push.Day07_var1 or Service.Push.Day07_var2.
            Assert.Contains(n.Message, new[] { 1, 2 }.Select(v => (string)texts[$"Service.Push.Day{days[i]:00}_var{v}"]));
        }

        host.Exec("resume");
        Assert.Empty(NotificationManager.Scheduled);
        Assert.Equal("[notification] cancel all", host.Output.Last(l => l.StartsWith("[notification]")));
    }
}
