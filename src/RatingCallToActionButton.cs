/*
 * Hides the shared button group and shows this button's call-to-action object instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RatingCallToActionButton : MonoBehaviour {

	public GameObject allButtons;
	public GameObject myCallToAction;

	private void ActionTriggered() {
		allButtons.SetActive(false);
		myCallToAction.SetActive(true);
	}
}
