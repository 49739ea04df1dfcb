/*
 * Cancels quitting: when its action fires, it closes the quit dialog through the scene's
 * OverlayBehaviour.
 */
using UnityEngine;

public class QuitKeepPlaying : MonoBehaviour {

    #region private
    private OverlayBehaviour overlayBehaviour;
    #endregion

    void Start()
    {
        overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
    }

    void ActionTriggered()
    {
        overlayBehaviour.DisableQuitDialog();
    }
}
