/*
 * Turns touch messages into button feedback and a delayed action. OnTouchDown and OnTouchEntered
 * play the pressed animation and color, and OnTouchExit restores the normal ones. OnTouchUp starts
 * DoAction, which waits actionDelay, then sends ActionTriggered (or AlternativeActionTriggered
 * when locked) to the object's components and raises E_ActionTriggered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StandardButton : MonoBehaviour
{
	[Header("Base setup")]
	public ButtonType buttonType;
	public AudioClip triggerSound;
	public float actionDelay = 0.2f;

	public Color normalColor = new Color32(240, 240, 240, 255);
	public Color pressedColor = new Color32(51, 164, 244, 255);

	public bool isLocked = false;

	private Animator myAnimator;
	private TextMeshProUGUI myBodyText;

	public delegate void ActionTriggered();
	public event ActionTriggered E_ActionTriggered;

	void Awake()
	{
		myAnimator = transform.GetComponent<Animator>();
	}

	public virtual void Start()
	{
		myBodyText = GetComponentInChildren<TextMeshProUGUI>();
		ApplyTextColor(normalColor);
	}

	void OnTouchDown()
	{
		if (myAnimator != null)
		{
			myAnimator.ResetTrigger("touchUp");
			myAnimator.SetTrigger("touchDown");
		}

		ApplyTextColor(pressedColor);

		if (triggerSound != null)
		{
			SoundManager.Instance.PlayRandomizedSfx(triggerSound, 0.9f, 1.2f, true, 1);
		}
	}

	void OnTouchEntered()
	{
		if (myAnimator != null)
		{
			myAnimator.ResetTrigger("touchUp");
			myAnimator.SetTrigger("touchDown");
		}

		ApplyTextColor(pressedColor);
	}

	void OnTouchUp()
	{
		if (myAnimator != null)
		{
			myAnimator.SetTrigger("touchUp");
		}

		StartCoroutine(DoAction());

		// Layer 2 is Unity's built-in Ignore Raycast layer, so the button takes no raycast touches
		// until DoAction puts it on layer 10.
		gameObject.layer = 2;
	}

	void OnTouchExit()
	{
		if (myAnimator != null)
		{
			myAnimator.ResetTrigger("touchDown");
			myAnimator.ResetTrigger("touchUp");
			myAnimator.SetTrigger("touchExit");
		}

		ApplyTextColor(normalColor);

	}

	/// <summary>
	/// Runs a full press in one call, sound included; the action still waits actionDelay.
	/// </summary>
	public void RemoteClick()
	{
		OnTouchDown();
		OnTouchUp();
	}

	IEnumerator DoAction()
	{
		// This wait uses scaled time, so with Time.timeScale at zero the action waits until time
		// runs again.
		yield return new WaitForSeconds(actionDelay);
		
		if (myAnimator != null)
			myAnimator.ResetTrigger("touchDown");

		if (!isLocked)
		{
			gameObject.SendMessage("ActionTriggered", SendMessageOptions.DontRequireReceiver);
		}
		else if(isLocked)
		{
			gameObject.SendMessage("AlternativeActionTriggered", SendMessageOptions.DontRequireReceiver);
		}

		if(E_ActionTriggered != null)
		{
				E_ActionTriggered();
		}

		gameObject.layer = 10;
		ApplyTextColor(normalColor);
	}

	void ApplyTextColor(Color colorToApply)
	{
		// Locked buttons keep their current text color. Before Start assigns myBodyText, calls
		// here do nothing.
		if(myBodyText != null && !isLocked)
		{
			myBodyText.color = colorToApply;
		}
	}

	IEnumerator AdjustColliderSize()
	{
		// Waits one frame so layout has sized the children before they are measured.
		yield return null;

		VerticalLayoutGroup vlg = this.GetComponent<VerticalLayoutGroup>();
		BoxCollider2D myBC = this.GetComponent<BoxCollider2D>();
		RectTransform myRT = this.GetComponent<RectTransform>();


		RectTransform bodyRT = transform.GetChild(0).GetComponent<RectTransform>(); 

		// The collider is 1.3 times child 0, shifted toward the aligned edge. With a container 200
		// wide and a body 100 wide, the offset is 50 for MiddleRight and -50 for MiddleLeft.
		myBC.size = new Vector2(bodyRT.rect.width * 1.3f, bodyRT.rect.height * 1.3f);

		if (vlg.childAlignment == TextAnchor.MiddleRight)
		{
			myBC.offset = new Vector2((myRT.rect.width/2 - bodyRT.rect.width/2), 0);
		}
		else if (vlg.childAlignment == TextAnchor.MiddleLeft)
		{
			myBC.offset = new Vector2(-(myRT.rect.width / 2 - bodyRT.rect.width / 2), 0);
		}
	}
}
