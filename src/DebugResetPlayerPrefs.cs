/*
 * Deletes all stored player prefs when its action fires, and logs this only in debug builds.
 */
using UnityEngine;

public class DebugResetPlayerPrefs : MonoBehaviour
{
    private void ActionTriggered()
    {
        PrefsManager.ResetAllPlayerPrefs();
        
        if (Debug.isDebugBuild)
        {
            Debug.Log("Player prefs deleted");
        }
    }
}
