/*
 * Save backend built on Unity PlayerPrefs; each call forwards directly to the matching PlayerPrefs
 * method. Unlike the Nintendo backend, its setters do not flush, so writes rely on Save being
 * called or on PlayerPrefs writing them when the application quits.
 */
using UnityEngine;
    
public class SaveLoadTool_PlayerPrefs : SaveLoadTool
{
    public override void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public override string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public override void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public override int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public override void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public override float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public override void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public override bool GetBool(string key, bool defaultValue)
    {
        // The default is converted the same way as stored values, so a missing key gives the
        // default back.
        int defaultValueAsInt = (defaultValue == true) ? 1 : 0;
        int value = GetInt(key, defaultValueAsInt);
        // Only a stored 1 reads as true; 5 or -1 read as false.
        return value == 1 ? true : false;
    }

    public override void SetBool(string key, bool value)
    {
        int valueAsInt = (value == true) ? 1 : 0;
        SetInt(key, valueAsInt);
    }

    public override bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public override void Save()
    {
        PlayerPrefs.Save();
    }

    public override void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
