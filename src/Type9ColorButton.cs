using UnityEngine;

/// <summary>
/// Toggles with a single mouse source; with five or more touch sources it counts as pressed only
/// while held.
/// </summary>
public class Type9ColorButton : MonoBehaviour {

	public Module myModule;
	public Sprite normalSprite;
	public Sprite pressedSprite;
	public AudioClip pressedSound;
	public AudioClip depressedSound;
	public int myColorIndex;
	public bool isPressed;

	Type9ColorButtonsController myController;
	SpriteRenderer mySprite;
	float myPressedPitch;
	float myDepressedPitch;

	// Use this for initialization
	void Start () {
		myController = transform.parent.GetComponent<Type9ColorButtonsController>();
	}

	/// <summary>
	/// Called by the controller, which may run before this button's Start, so the renderer is
	/// fetched here.
	/// </summary>
	public void SetUpButton( int colorIndex, Sprite _normalSprite, Sprite _pressedSprite, float soundPitch ) {
		mySprite = GetComponent<SpriteRenderer>();
		// Default layer, order 11, is the resting draw order that SetButtonDepressed restores.
		mySprite.sortingLayerName = "Default";
		mySprite.sortingOrder = 11;
		myPressedPitch = soundPitch;
		myDepressedPitch = soundPitch;
		normalSprite = _normalSprite;
		pressedSprite = _pressedSprite;
		myColorIndex = colorIndex;
		mySprite.sprite = normalSprite;
	}

	void SetButtonPressed() {
		isPressed = true;
		mySprite.sprite = pressedSprite;
		SoundManager.Instance.PlayRandomizedSfx(pressedSound, myPressedPitch, myPressedPitch);
		// Only an armed module moves the button to the foreground and checks the combination;
		// pressing still toggles its state when the module is disarmed.
		if( myModule.isArmed ) {
			mySprite.sortingLayerName = "Foreground";
			mySprite.sortingOrder = -2;
			// Check to see if correct colors are also being pressed
			myController.DoButtonCheck();
		}
	}

	void SetButtonDepressed() {
		isPressed = false;
		mySprite.sprite = normalSprite;
		mySprite.sortingLayerName = "Default";
		mySprite.sortingOrder = 11;
		SoundManager.Instance.PlayRandomizedSfx(depressedSound, myDepressedPitch, myDepressedPitch);

		// Check to see if any of the correct colors are being pressed
		myController.DoButtonCheck();
	}

	// Touch events
	void OnTouchDown() {
		// if mouse is used as input
		if( AppModel.Instance.NoOfInputSources() == 1 ) {
			if( !isPressed ) {
				SetButtonPressed();
			}
			else if( isPressed ) {
				SetButtonDepressed();
			}
		}
		// Finger/multitouch is used as input
		else if( AppModel.Instance.NoOfInputSources() >= 5 )  {
			SetButtonPressed();
		}
	}

	// Touch events
	void OnTouchUp() {
		// if finger/multitouch is used as input
		if( AppModel.Instance.NoOfInputSources() >= 5 ) {
			SetButtonDepressed();
		}
	}

	// Touch events
	void OnTouchExit() {
		// if finger/multitouch is used as input
		if( AppModel.Instance.NoOfInputSources() >= 5 ) {
			SetButtonDepressed();
		}
	}

	public void DisableAfterDisarmed() {
		// Goes through the normal release path, so it plays the release sound and rechecks before
		// the controller sets isDisarmed.
		SetButtonDepressed();
	}
}
