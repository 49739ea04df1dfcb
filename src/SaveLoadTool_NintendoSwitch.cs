/// <summary>
/// Sends every save operation to NintendoSaveManager. The string, int and float setters call Save
/// right after writing, so each change is flushed as it is made. SetBool goes through SetInt and is
/// flushed the same way. Bools are stored as ints, 1 for true and 0 for false. GetBool returns true
/// only for a stored 1, so a stored 2 or -1 reads as false. DeleteAll and DeleteKey do not call
/// Save themselves.
/// </summary>
public class SaveLoadTool_NintendoSwitch : SaveLoadTool
{
    public override void DeleteAll()
    {
        NintendoSaveManager.DeleteAll();
    }

    public override string GetString(string key, string defaultValue)
    {
        return NintendoSaveManager.GetString(key, defaultValue);
    }

    public override void SetString(string key, string value)
    {
        NintendoSaveManager.SetString(key, value);
        NintendoSaveManager.Save();
    }

    public override int GetInt(string key, int defaultValue)
    {
        return NintendoSaveManager.GetInt(key, defaultValue);
    }

    public override void SetInt(string key, int value)
    {
        NintendoSaveManager.SetInt(key, value);
        NintendoSaveManager.Save();
    }

    public override float GetFloat(string key, float defaultValue)
    {
        return NintendoSaveManager.GetFloat(key, defaultValue);
    }

    public override void SetFloat(string key, float value)
    {
        NintendoSaveManager.SetFloat(key, value);
        NintendoSaveManager.Save();
    }

    public override bool GetBool(string key, bool defaultValue)
    {
        int defaultValueAsInt = (defaultValue == true) ? 1 : 0;
        int value = GetInt(key, defaultValueAsInt);
        if (value == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void SetBool(string key, bool value)
    {
        int valueAsInt = (value == true) ? 1 : 0;
        SetInt(key, valueAsInt);
    }

    public override bool HasKey(string key)
    {
        return NintendoSaveManager.HasKey(key);
    }

    public override void Save()
    {
        NintendoSaveManager.Save();
    }

    public override void DeleteKey(string key)
    {
        NintendoSaveManager.DeleteKey(key);
    }
}
