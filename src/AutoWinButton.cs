/*
 * Marks every active Module in the scene as disarmed by calling ResolveDisarm(true) on each.
 */
using UnityEngine;

public class AutoWinButton : MonoBehaviour
{

    public void ActionTriggered()
    {
        Module[] allModules = GameObject.FindObjectsOfType<Module>();

        foreach (var module in allModules)
        {
            module.ResolveDisarm(true);
        }
    }
}
