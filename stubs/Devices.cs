// Stand-ins for two device plug-ins with no host here; neither is the real library.
// DisplayMetricsAndroid (an Android display-metrics plug-in) reports UnityEngine.Screen's size at 160 dpi,
// density 1. NintendoSaveManager (a Nintendo Switch save-data plug-in) keeps its values in memory only:
// Save writes nothing and Unmount does nothing.
using System.Collections.Generic;
using UnityEngine;

public static class DisplayMetricsAndroid
{
    public static float Density
    {
        get { return 1f; }
    }

    public static float ScaledDensity
    {
        get { return 1f; }
    }

    public static int DensityDPI
    {
        get { return 160; }
    }

    public static float XDPI
    {
        get { return 160f; }
    }

    public static float YDPI
    {
        get { return 160f; }
    }

    public static int WidthPixels
    {
        get { return Screen.width; }
    }

    public static int HeightPixels
    {
        get { return Screen.height; }
    }
}

public static class NintendoSaveManager
{
    private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public static void DeleteAll()
    {
        _values.Clear();
    }

    public static void DeleteKey(string key)
    {
        _values.Remove(key);
    }

    public static bool HasKey(string key)
    {
        return _values.ContainsKey(key);
    }

    public static string GetString(string key, string defaultValue)
    {
        object value;
        return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        _values[key] = value;
    }

    public static int GetInt(string key, int defaultValue)
    {
        object value;
        return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        _values[key] = value;
    }

    public static float GetFloat(string key, float defaultValue)
    {
        object value;
        return _values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        _values[key] = value;
    }

    public static void Save()
    {
    }

    public static void Unmount()
    {
    }
}
