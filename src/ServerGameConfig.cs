/*
 * Thin static wrapper over Unity RemoteSettings for reading server-driven config values by key,
 * each with a fallback default. ForceUpdate requests a fresh fetch; the getters read whatever
 * values are currently loaded.
 */
using UnityEngine;

public static class ServerGameConfig
{
    public static void ForceUpdate()
    {
        RemoteSettings.ForceUpdate();
    }

    public static bool HasKey(string remoteSettingKey)
    {
        return RemoteSettings.HasKey(remoteSettingKey);
    }

    public static string GetString(string remoteSettingKey, string defaultValue)
    {
        return RemoteSettings.GetString(remoteSettingKey, defaultValue);
    }

    public static bool GetBool(string remoteSettingKey, bool defaultValue = false)
    {
        return RemoteSettings.GetBool(remoteSettingKey, defaultValue);
    }

    public static int GetInt(string remoteSettingKey, int defaultValue)
    {
        return RemoteSettings.GetInt(remoteSettingKey, defaultValue);
    }
}
