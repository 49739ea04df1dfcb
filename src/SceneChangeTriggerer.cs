/*
 * Loads any scene by name through LevelManager.
 */
using UnityEngine;

public class SceneChangeTriggerer : MonoBehaviour {

    public void LoadScene(string sceneName)
    {               
        LevelManager.Instance.LoadLevel(sceneName);
    }    
}
