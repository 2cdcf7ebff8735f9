/*
 * Sends analytics events to AppMetrica, turning a flat list of strings into nested parameter
 * dictionaries. Callers such as AppTimerCounterReporter pass a chain of keys whose last item is
 * the leaf value.
 */
using System.Collections.Generic;
using System.Linq;
using AppMetricaDictionary = System.Collections.Generic.Dictionary<string, object>;
using SysaRia.Analytics;
public class AnalyticsEventSender
{
    public static void LogEvent(string categoryName, string parameterName, string parameterValue)
    {
    }

    public static void LogEvent(string categoryName, string parameterName, float parameterValue)
    {
    }

	/// <summary>
	/// With no parameters only the event name is reported. A single item becomes a key whose value
	/// is an empty string.
	/// </summary>
	public static void LogEventToAppMetrica(string message, List<string> parameters = null)
	{
		if (parameters.IsNullOrEmpty())
		{
			AppMetrica.Instance.ReportEvent(message);
		}
		else if (parameters.Count == 1)
		{
            AppMetricaDictionary innerParams = new AppMetricaDictionary();
		    innerParams.Add(parameters[0], string.Empty);

			AppMetrica.Instance.ReportEvent(message, innerParams);
		}
		else
		{
            // Example: ["A","B","C","D"] first gives {C: D}, then the loop wraps from the right
            // into {A: {B: {C: D}}}. These RemoveAt calls shorten the caller's own list.
            string lastStringValue = parameters.Last();
		    parameters.RemoveAt(parameters.Count - 1);

            AppMetricaDictionary innerParams = new AppMetricaDictionary();
		    innerParams.Add(parameters.Last(), lastStringValue);

            parameters.RemoveAt(parameters.Count - 1);

            if (!parameters.IsNullOrEmpty())
            {
                for (int i = parameters.Count - 1; i >= 0; i--)
                    innerParams = new AppMetricaDictionary() {{parameters[i], innerParams}};
            }

            AppMetrica.Instance.ReportEvent(message, innerParams);
		}
	}

    private void ExampleEvents()
    {
    }
}
