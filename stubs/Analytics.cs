// Stand-in for Unity Analytics, DataPrivacy and Remote Settings; not Unity's services.
// Events are logged in one line through Debug.Log (that log is the record). There is no server: remote settings
// and the privacy page's address come from a local settings file that the environment variable
// GAME_REMOTE_SETTINGS names (one JSON object of keys and values; the privacy page under DATA_PRIVACY_URL).
// Without it there is no key: every read gives the caller's default and privacy requests fail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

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
            string url = RemoteSettings.GetString("DATA_PRIVACY_URL", null);
            Debug.Log("DataPrivacy.FetchPrivacyUrl: " + (url ?? "no privacy server"));
            if (url != null) success(url);
            else failure("No privacy server is reachable");
        }

        public static void FetchOptOutStatus()
        {
            Debug.Log("DataPrivacy.FetchOptOutStatus");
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

        // The value the settings file holds for the key, read at each call; null without the file or the key.
        static JsonElement? Value(string key)
        {
            string path = Environment.GetEnvironmentVariable("GAME_REMOTE_SETTINGS");
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
            using (JsonDocument settings = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement value;
                return settings.RootElement.TryGetProperty(key, out value) ? value.Clone() : (JsonElement?)null;
            }
        }

        public static bool HasKey(string key)
        {
            return Value(key) != null;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            JsonElement? value = Value(key);
            return value != null && (value.Value.ValueKind == JsonValueKind.True || value.Value.ValueKind == JsonValueKind.False) ? value.Value.GetBoolean() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement? value = Value(key);
            int number;
            return value != null && value.Value.ValueKind == JsonValueKind.Number && value.Value.TryGetInt32(out number) ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement? value = Value(key);
            return value != null && value.Value.ValueKind == JsonValueKind.String ? value.Value.GetString() : defaultValue;
        }
    }
}
