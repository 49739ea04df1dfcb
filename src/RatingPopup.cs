using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RatingPopup : MonoBehaviour {

	public GameObject myBody, myClosingPanel, buttons, callToActionA, callToActionB;
	public StandardButton myClosingButton, laterButton;
	[HideInInspector] public bool isVisible;

	private Animator myAnimator;

	public void ShowPopup() {
		isVisible = true;
		myBody.SetActive(true);

		//show
		if (myAnimator == null) myAnimator = GetComponent<Animator>();
		myAnimator.SetBool("showPopup", true);

		//turn on closing button and closing panel
		myClosingButton.gameObject.layer = 10;
		laterButton.gameObject.layer = 10;
		myClosingPanel.SetActive(true);

		//show first set of buttons
		buttons.SetActive(true);
		callToActionA.SetActive(false);
		callToActionB.SetActive(false);

		//disable buttons
		SetButtonListeningOnOtherElements(false);
	}

	public void ClosePopup(bool wasTriggeredByUser = true) {
		isVisible = false;

		//hide
		if (myAnimator == null) myAnimator = GetComponent<Animator>();
		myAnimator.SetBool("showPopup", false);

		//turn off closing button and closing panel
		myClosingButton.gameObject.layer = 2;
		laterButton.gameObject.layer = 2;
		myClosingPanel.SetActive(false);

		// Only closes by the user are counted. Pass false when closing from code.
		if (wasTriggeredByUser) GameStats.SendCustomEvent("ratingPopupClosedByUser");

		//enable buttons
		SetButtonListeningOnOtherElements(true);
	}

	/// <summary>
	/// Hides at once without the hide animation and sends no analytics event.
	/// </summary>
	public void DisablePopup() {
		myBody.SetActive(false);
		myClosingPanel.SetActive(false);

		isVisible = false;

		//enable buttons
		SetButtonListeningOnOtherElements(true);
	}

	private void SetButtonListeningOnOtherElements (bool setOn)
	{
		//find all scene change button
	    SceneChangeButton[] buttons = FindObjectsOfType<SceneChangeButton>();

	    //turn off and on
	   	foreach (SceneChangeButton button in buttons)
	    {
	        button.listenForButtons = setOn;
	    }
	}
}
