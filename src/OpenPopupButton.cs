/*
 * Clicking asks controlledPopup, through SendMessage, to show itself.
 */
using UnityEngine;

public class OpenPopupButton : MonoBehaviour
{
    public GameObject controlledPopup;

    void ActionTriggered()
    {
        controlledPopup.SendMessage("ShowPopup");
    }    
}
