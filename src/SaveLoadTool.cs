/// <summary>
/// Abstract contract for a key-value save backend. Typed getters take a default to fall back on,
/// setters write by key, and Save, DeleteKey and DeleteAll manage the stored data as a whole.
/// </summary>
public abstract class SaveLoadTool
{
    public abstract void DeleteAll();
    public abstract string GetString(string key, string defaultValue);
    public abstract void SetString(string key, string value);
    public abstract int GetInt(string key, int defaultValue);
    public abstract void SetInt(string key, int value);
    public abstract float GetFloat(string key, float defaultValue);
    public abstract void SetFloat(string key, float value);
    public abstract bool GetBool(string key, bool defaultValue);
    public abstract void SetBool(string key, bool value);
    public abstract bool HasKey(string key);
    public abstract void Save();
    public abstract void DeleteKey(string key);
}
