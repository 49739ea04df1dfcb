/*
 * Loads the scene named sceneToGoToName when ActionTriggered is called, and subclasses may
 * override that choice.
 */
using UnityEngine;


public class SceneChangeButton : MonoBehaviour
{
    public string sceneToGoToName;

    public bool triggerOnCancelInput;
    
    public bool listenForButtons = true;

    public virtual void ActionTriggered()
    {
        LevelManager.Instance.LoadLevel(sceneToGoToName);
    }
}
