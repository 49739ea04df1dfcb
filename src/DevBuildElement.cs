using UnityEngine;

public class DevBuildElement : MonoBehaviour
{
    #region Unity Functions

    // Do not display the script element in non-debug builds
    private void Awake()
    {
        // Removes the whole GameObject in Awake, before any Start on it runs.
        if (!Debug.isDebugBuild)
        {
            Destroy(this.gameObject);
        }
    }
    
    #endregion
}
