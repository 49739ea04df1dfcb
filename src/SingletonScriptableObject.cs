using System;
using UnityEngine;

/// <summary>
/// Scriptable Object class version. Made with other design in mind, may have to work differently kind of, but general idea 
/// is the same.
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
{
    // = = = 
    private static T _instance;
    // = = = 

    /// <summary> Path where the object should be located in Unity Resources folder </summary>
    private static string _loadPath
    {
        // The asset name must equal the full type name, so a type in a namespace needs the dotted
        // name, not just the class name.
        get { return typeof (T).ToString(); }
    }

    public static T I {
    	get {
    		// Loaded on first access and cached; while the asset is missing, every access throws
    		// again.
    		if(_instance == null) 
    		{
    			_instance = Resources.Load<T>(_loadPath);

    			if(_instance == null) 
    			{
    				throw new Exception(string.Format("ScriptableObject of type {0} cannot be loaded from path: Resources/{1}. Make sure {2}.asset is directly in the Resources folder and that names match exactly" , typeof(T), _loadPath, typeof(T)));
    			}
    		}
    		return _instance;
    	}
    }
}
