using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// This class allows to set up a custom events to Unity Analytics service to get stats, and set triggers for targeting promotions easier
/// </summary>
public static class GameStats
{
	public static void SendCustomEvent(string eventName)
	{
		// Platforms without Unity Analytics drop the event silently.
		if (!Platform.SupportsUnityAnalytics) return;

		// Debug builds, or enabled logging, also log the AnalyticsResult the call returns.
		if (Debug.isDebugBuild || Logging.IsEnabled)
		{
			string reply = Analytics.CustomEvent(eventName).ToString();

			Debug.LogFormat("GameStats simple event sent | <color=#D6912AFF>{0}</color> | RESULT: {1}", eventName, reply);
		}
		else
		{
			Analytics.CustomEvent(eventName);
		}
	}

	public static void SendCustomEvent(string eventName, IDictionary<string, object> data)
	{
        if (Debug.isDebugBuild || Logging.IsEnabled)
        {
            string reply = Analytics.CustomEvent(eventName, data).ToString();
            // data must not be null here, because its Count is logged.
            Debug.LogFormat("GameStats event sent | <color=#D6912AFF>{0}</color> with {1} data objects | RESULT: {2}", eventName,
                            data.Count, reply);
		}
		else
		{
			Analytics.CustomEvent(eventName, data);
		}
    }
}
