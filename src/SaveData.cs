/*
 * Serializable container that keeps saved ints, floats and strings in three separate name-keyed
 * dictionaries.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData {

    public Dictionary<string, int> SavedInt = new Dictionary<string, int> ();
    public Dictionary<string, float> SavedFloat = new Dictionary<string, float> ();
    public Dictionary<string, string> SavedString = new Dictionary<string, string> ();
}
