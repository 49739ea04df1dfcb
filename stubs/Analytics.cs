// Stand-in for Unity Analytics, DataPrivacy and Remote Settings; not Unity's services.
// Events are logged in one line through Debug.Log (that log is the record). There is no server: privacy requests
// fail and remote settings give the caller's default.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("Analytics.CustomEvent " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in eventData)
            {
                pairs.Add(string.Format(CultureInfo.InvariantCulture, "{0}={1}", pair.Key, pair.Value));
            }
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", pairs) + "}");
            return AnalyticsResult.Ok;
        }
    }

    public class DataPrivacy
    {
        public static void FetchPrivacyUrl(Action<string> success, Action<string> failure)
        {
            Debug.Log("DataPrivacy.FetchPrivacyUrl: no privacy server");
            failure("No privacy server is reachable");
        }

        public static void FetchOptOutStatus()
        {
            Debug.Log("DataPrivacy.FetchOptOutStatus: no privacy server");
        }
    }
}

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static void ForceUpdate()
        {
        }

        public static bool HasKey(string key)
        {
            return false;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            return defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            return defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return defaultValue;
        }
    }
}
