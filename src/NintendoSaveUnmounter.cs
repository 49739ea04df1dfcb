/*
 * Keeps its game object alive across scene loads and unmounts the Nintendo save mount when that
 * object is destroyed.
 */
using UnityEngine;

public class NintendoSaveUnmounter : MonoBehaviour
{
    public void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Unmounting save data mount");
        }
        NintendoSaveManager.Unmount();
    }
}
