using UnityEngine;

public class SceneChangeAltButton : SceneChangeButton {

    public string sceneToGoToOnPCName;

    [SerializeField]
    bool _goToPCSceneOnPRO = true;

    /// <summary>
    /// Loads sceneToGoToName, the same scene as the base class.
    /// </summary>
    public override void ActionTriggered()
    {
        LevelManager.Instance.LoadLevel(sceneToGoToName);
    }
}
