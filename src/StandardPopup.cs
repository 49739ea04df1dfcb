/*
 * Shows and hides a popup through the animator bool showPopup and a closing panel. While the popup
 * is open, it sets listenForButtons to false on every SceneChangeButton found in the scene.
 */
using UnityEngine;

public class StandardPopup : MonoBehaviour
{
	public GameObject myBody;
	public GameObject myClosingPanel;
	public StandardButton myClosingButton;

	public AudioClip _showSound;

	private Animator myAnimator;

	void Awake()
	{
	}

	public void ShowPopup()
	{
		if(_showSound != null)
		{
			SoundManager.Instance.PlayRandomizedSfx(_showSound, 0.9f, 1.1f, true, 0.5f);
		}

		myBody.SetActive(true);

		// Fetched on first use, so either ShowPopup or ClosePopup may be called first.
		if(myAnimator == null)
		{
			myAnimator = GetComponent<Animator>();
		}

		myAnimator.SetBool("showPopup", true);

		if(myClosingButton != null)
			myClosingButton.gameObject.layer = 10;

		myClosingPanel.SetActive(true);

		SetButtonListeningOnOtherElements(false);
	}

	public void ClosePopup()
	{
		if (myAnimator == null)
		{
			myAnimator = GetComponent<Animator>();
		}

		myAnimator.SetBool("showPopup", false);

		// Layer 2 is Ignore Raycast, so the closing button stops taking touches once the popup is
		// closed.
		if(myClosingButton != null)
			myClosingButton.gameObject.layer = 2;

		myClosingPanel.SetActive(false);

		SetButtonListeningOnOtherElements(true);
	}

	public void DisablePopup()
	{
		// Hides the body at once, without running the close animation.
		myBody.SetActive(false);
		myClosingPanel.SetActive(false);

		SetButtonListeningOnOtherElements(true);
	}

	void SetButtonListeningOnOtherElements(bool setOn)
	{
		SceneChangeButton[] otherSceneChangeButtons = FindObjectsOfType<SceneChangeButton>();

		foreach (SceneChangeButton unit in otherSceneChangeButtons)
		{
			unit.listenForButtons = setOn;
		}
	}
}
