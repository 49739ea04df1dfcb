/*
 * Clears saved custom module choices, switches custom modules off and enables distraction once the
 * object starts.
 */
using UnityEngine;

public class CustomModulesListResetter : MonoBehaviour {

	// Use this for initialization
	void Start () {
        AppState.Instance.customModulesList.Clear();
        AppState.Instance.useCustomModules = false;
        AppState.Instance.distractionEnabled = true;
    }
	
}
