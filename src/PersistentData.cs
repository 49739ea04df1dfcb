/*
 * Static facade that routes every key-value persistence call in the game to one shared
 * SaveLoadTool backend. Each public method creates the backend on its first use and then forwards
 * the call. If no backend exists, getters return the caller's default (false for HasKey) and
 * setters do nothing. Init here always selects the PlayerPrefs backend.
 */
using UnityEngine;

public static class PersistentData
{
    /// <summary>
    /// Shared by all methods; null until the first call reaches Init.
    /// </summary>
    private static SaveLoadTool _saveLoadTool;

    /// <summary>
    /// Always assigns the PlayerPrefs backend; each public method calls it lazily, so no setup call
    /// is needed beforehand.
    /// </summary>
    static void Init()
    {
        _saveLoadTool = new SaveLoadTool_PlayerPrefs();
    }

    public static void DeleteAll()
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        // Checked again after Init, so a missing backend turns the call into a no-op instead of
        // throwing.
        if (_saveLoadTool != null)
        {
            _saveLoadTool.DeleteAll();
        }
    }

    public static string GetString(string key, string defaultValue)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            return _saveLoadTool.GetString(key, defaultValue);
        }
        // Fallback when no backend is available: the caller's default is returned unchanged.
        return defaultValue;
    }

    public static void SetString(string key, string value)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.SetString(key, value);
        }
    }

    /// <summary>
    /// With no default given, an unset key reads as 0.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            return _saveLoadTool.GetInt(key, defaultValue);
        }
        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.SetInt(key, value);
        }
    }

    public static float GetFloat(string key, float defaultValue)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            return _saveLoadTool.GetFloat(key, defaultValue);
        }
        return defaultValue;
    }

    public static void SetFloat(string key, float value)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.SetFloat(key, value);
        }
    }

    /// <summary>
    /// With no default given, an unset key reads as false; both shown backends store bools as 1 or
    /// 0 ints.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            return _saveLoadTool.GetBool(key, defaultValue);
        }
        return defaultValue;
    }

    public static void SetBool(string key, bool value)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.SetBool(key, value);
        }
    }

    public static bool HasKey(string key)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            return _saveLoadTool.HasKey(key);
        }
        // With no backend, no key is reported as present.
        return false;
    }

    public static void DeleteKey(string key)
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.DeleteKey(key);
        }
    }

    /// <summary>
    /// Forwards the flush; whether earlier writes were already persisted depends on the backend.
    /// </summary>
    public static void Save()
    {
        if (_saveLoadTool == null)
        {
            Init();
        }

        if (_saveLoadTool != null)
        {
            _saveLoadTool.Save();
        }
    }
}
