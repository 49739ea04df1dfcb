using UnityEngine;

public class PlatformDefinitions : MonoBehaviour
{
    #region Unity Functions
    
    //Logs the platform type we are on
    private void Start()
    {
        // The log appears only in debug builds.
        if (Debug.isDebugBuild)
        {
            Debug.Log("Build for Android");
        }
    }
    
    #endregion
}
