/*
 * Reports events with nested parameters through the sender, and restarts the game on one save
 * folder to check the play-time total. The first test listens on AppMetrica.Reported and records
 * each call as text. The second runs two GameHost instances one after another over the same
 * temporary folder, which is deleted at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json;
using SysaRia.Analytics;
using Xunit;

// Event parameters as AppMetrica receives them, and the lifetime total reported on the next start.
public class AnalyticsTests
{
    [Fact]
    public void SenderNestsParametersFromTheList()
    {
        var got = new List<string>();
        // Each report becomes the event name, a space, then the parameters as JSON, or "-" when
        // they are null.
        Action<string, IDictionary<string, object>> record = (e, p) => got.Add(e + " " + (p == null ? "-" : JsonConvert.SerializeObject(p)));
        AppMetrica.Reported += record;
        try
        {
            AnalyticsEventSender.LogEventToAppMetrica("E", new List<string> { "a", "b", "c", "d" });
            AnalyticsEventSender.LogEventToAppMetrica("E", new List<string> { "a" });
            AnalyticsEventSender.LogEventToAppMetrica("E");
        }
        finally { AppMetrica.Reported -= record; }

        // For a, b, c, d each item but the last becomes a key wrapping the rest, and d is the
        // innermost value; a single item becomes a key with an empty string; no list gives null
        // parameters.
        Assert.Equal(new[] { "E {\"a\":{\"b\":{\"c\":\"d\"}}}", "E {\"a\":\"\"}", "E -" }, got);
    }

    [Fact]
    public void SecondStartReportsTheLifetimeTotal()
    {
        const string liveTime = "[analytics] BASE {\"Live_time_(min)\":\"1\"}";
        // A fresh folder means the first start finds no earlier save.
        var dataDir = Path.Combine(Path.GetTempPath(), "analytics-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            var first = new GameHost();
            first.Start(dataDir);
            first.Wait(1.3f);
            first.Exec("quit");
            Assert.DoesNotContain(liveTime, first.Output);   // nothing counted before the first start

            var second = new GameHost();
            second.Start(dataDir);
            // The second start, in the same folder, must report the total exactly once.
            Assert.Equal(1, second.Output.Count(l => l == liveTime));
        }
        finally { Directory.Delete(dataDir, true); }
    }
}
