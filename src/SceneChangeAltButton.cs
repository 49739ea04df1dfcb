using UnityEngine;

public class SceneChangeAltButton : SceneChangeButton {

    public string sceneToGoToOnPCName;

    [SerializeField]
    bool _goToPCSceneOnPRO = true;

    /// <summary>
    /// Loads sceneToGoToOnPCName on PC when _goToPCSceneOnPRO is set, else sceneToGoToName as the
    /// base class does.
    /// </summary>
    public override void ActionTriggered()
    {
        LevelManager.Instance.LoadLevel(_goToPCSceneOnPRO && Platform.IsStandalone ? sceneToGoToOnPCName : sceneToGoToName);
    }
}
