/*
 * Confirms quitting: when its action fires, it ends the level through the scene's OverlayBehaviour
 * as a user quit.
 */
using UnityEngine;

public class QuitConfirmButton : MonoBehaviour {

    #region private
    private OverlayBehaviour overlayBehaviour;
    #endregion

    void Start()
    {
        overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
    }

    void ActionTriggered()
    {
        overlayBehaviour.ExplodeAndEndLevel(true);
    }
}
