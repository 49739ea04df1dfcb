/*
 * On touch, closes the quit dialog and hides the GUI camera, the first child of every nav button
 * and the pointer canvas, then restores all but the dialog twelve seconds later. The objects are
 * looked up at touch time and kept in fields for ResetState.
 */
using UnityEngine;

public class PrepareScreenHiddenButton : MonoBehaviour
{
    private OverlayBehaviour ob;
    private NavButton[] navButtons;
    private PointerCanvas pc;
    private Camera GUICamera;
    
    #region Unity Functions

    private void OnTouchUp()
    {
        ob = FindObjectOfType<OverlayBehaviour>();
        GUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
        
        ob.DisableQuitDialog();
        GUICamera.enabled = false;
        navButtons = FindObjectsOfType<NavButton>();
        foreach (NavButton nav in navButtons)
        {
            nav.transform.GetChild(0).gameObject.SetActive(false);
        }

        pc = FindObjectOfType<PointerCanvas>();
        if (pc != null)
        {
            pc.gameObject.SetActive(false);
        }
        // Invoke calls ResetState by name after 12 seconds; it reuses the objects stored above, so
        // nav buttons created in the meantime are not touched.
        Invoke("ResetState", 12);
    }

    private void ResetState()
    {
        GUICamera.enabled = true;
        foreach (NavButton nav in navButtons)
        {
            nav.transform.GetChild(0).gameObject.SetActive(true);
        }
        
        if (pc != null)
        {
            pc.gameObject.SetActive(true);
        }
    }
    #endregion
}
