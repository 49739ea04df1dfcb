/*
 * Sets its CanvasScaler's reference resolution to the current screen size in SetUpResolution;
 * Awake destroys the whole game object as soon as it loads.
 */
using UnityEngine;
using UnityEngine.UI;



public class PointerCanvas : MonoBehaviour {
    private Vector2 res;
    private CanvasScaler cs;

    void Awake()
    {
        Destroy(this.gameObject);
    }

    void SetUpResolution()
    {
        if (cs == null) cs = this.GetComponent<CanvasScaler>();
        res = new Vector2(Screen.width, Screen.height);

        if (cs != null) cs.referenceResolution = res;

        if (Debug.isDebugBuild) Debug.Log("Pointer - new resolution set: " + res);
    }
}
