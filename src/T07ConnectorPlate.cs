using UnityEngine;

/// <summary>
/// A press toggles with a single mouse source; with five or more touch sources the plate counts as
/// pressed only while held.
/// </summary>
public class T07ConnectorPlate : MonoBehaviour {

	[Header("States")]
	public Sprite upSprite;
	public Sprite downSprite;

	[Header("Sounds")]
	public AudioClip connectSound;
	public AudioClip dissconnectSound;

	[Header("Setup")]
	public bool isPlus;

	[HideInInspector]
	public int myIndex;
	[HideInInspector]
	public bool isPressed;
	[HideInInspector]
	public bool isRequired;

	SpriteRenderer myBody;
	SpriteRenderer myLED;

	// Use this for initialization
	void Start () {
		myBody = GetComponent<SpriteRenderer>();
		myBody.sprite = upSprite;

		myLED = transform.GetChild(0).GetComponent<SpriteRenderer>();
		myLED.enabled = false;
	}

	void SetActive() {

		myBody.sprite = downSprite;
		isPressed = true;
		myLED.enabled = true;

		// Pitch is randomised between 0.8 and 1.2 so repeated presses do not sound identical.
		SoundManager.Instance.PlayRandomizedSfx(this.connectSound, 0.8f, 1.2f);
	}

	void SetInactive() {

		myBody.sprite = upSprite;
		isPressed = false;
		myLED.enabled = false;

		SoundManager.Instance.PlayRandomizedSfx(this.dissconnectSound, 0.8f, 1.2f);
	}

	public void InactiveAfterDisarm() {

		// Same reset as SetInactive but silent.
		myBody.sprite = upSprite;
		isPressed = false;
		myLED.enabled = false;
	}

	// Touch events
	void OnTouchDown() {
		// if mouse is used as input
		if( AppModel.Instance.NoOfInputSources() == 1 ) {
			if( !isPressed ) {
				SetActive();
			}
			else if( isPressed ) {
				SetInactive();
			}
		}
		// Finger/multitouch is used as input
		else if( AppModel.Instance.NoOfInputSources() >= 5 )  {
			SetActive();
		}
	}

	// Touch events
	void OnTouchExit() {
		// if finger/multitouch is used as input
		if( AppModel.Instance.NoOfInputSources() >= 5  && isPressed ) {
			SetInactive();
		}
	}

	// Touch events
	void OnTouchUp() {
		// if finger/multitouch is used as input
		if( AppModel.Instance.NoOfInputSources() >= 5 && isPressed ) {
			SetInactive();
		}
	}
}
