/*
 * Tells the assigned popup object to close itself when this button is triggered.
 */
using UnityEngine;

public class ClosePopupButton : MonoBehaviour {

	public GameObject controlledPopup;

	void ActionTriggered() 
	{
		controlledPopup.SendMessage("ClosePopup", true);
	}
}
