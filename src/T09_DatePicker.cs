using System.Collections;
using System.Collections.Generic;
using Rnd = UnityEngine.Random;
using UnityEngine;

/// <summary>
/// Holds one digit of the date. It starts at a random value and fully transparent, and fades in or
/// out when the controller asks. On each arrow step it wraps its index and asks
/// Type9DateButtonsController to check the whole date.
/// </summary>
public class T09_DatePicker : MonoBehaviour {

	public Sprite[] digits;
	public AudioClip pressedSound;
	public SpriteRenderer myDigitSprite;
	public float myClickedPitch;

	public int currentDigitIndex;

	Type9DateButtonsController myController;

	// Use this for initialization
	void Start () {
		myController = transform.parent.GetComponent<Type9DateButtonsController>();
		// Int Range excludes 10, so the start is 0 to 9; digits needs at least ten sprites.
		currentDigitIndex = Rnd.Range( 0, 10 );
		myDigitSprite.sprite = digits[currentDigitIndex];
		myDigitSprite.color = new Color(1,1,1,0);
	}

	#region Turning On And Off
	public void TurnOnDigit( float delay ) {
		// Stopping running fades first keeps a fade-in and a fade-out from fighting over the
		// alpha.
		StopAllCoroutines();
		StartCoroutine( CoR_TurnOnDigit(delay) );
	}

	IEnumerator CoR_TurnOnDigit( float delay ) {
		yield return new WaitForSeconds(delay);
		myDigitSprite.enabled = true;

		Color c = myDigitSprite.color;
		// Alpha rises about 1 per second, so a fade-in takes roughly a second after the delay;
		// each frame applies the value from before that frame's increment.
		while( myDigitSprite.color.a < 0.97f ) {
			Color newC = new Color(c.r,c.g,c.b,c.a);
			c.a += 1f * Time.deltaTime;
			myDigitSprite.color = newC;
			yield return null;
		}
		c.a = 1;
		myDigitSprite.color = c;
	}

	public void TurnOffDigit() {
		StopAllCoroutines();
		StartCoroutine( CoR_TurnOffDigit() );
	}

	IEnumerator CoR_TurnOffDigit() {
		Color c = myDigitSprite.color;
		while( myDigitSprite.color.a > 0f ) {
			Color newC = new Color(c.r,c.g,c.b,c.a);
			c.a -= 4f * Time.deltaTime;
			myDigitSprite.color = newC;
			yield return null;
		}

		myDigitSprite.enabled = false;
	}
	#endregion

	#region Touch events
	public void DateUp() {
		// Wraps past the last sprite to 0, e.g. 9 up gives 0 with ten digits; the index is already
		// updated when the controller checks the date.
		currentDigitIndex++;
		if( currentDigitIndex >= digits.Length ) {
			currentDigitIndex = 0;
		}
		// CorrectDateSet
		myController.CheckCorrectDateSet();
		myDigitSprite.sprite = digits[currentDigitIndex];
		SoundManager.Instance.PlayRandomizedSfx(pressedSound, myClickedPitch, myClickedPitch);
	}

	// Touch events
	public void DateDown() {
		currentDigitIndex--;
		if( currentDigitIndex < 0 ) {
			currentDigitIndex = digits.Length - 1;
		}
		// CorrectDateSet
		myController.CheckCorrectDateSet();
		myDigitSprite.sprite = digits[currentDigitIndex];
		SoundManager.Instance.PlayRandomizedSfx(pressedSound, myClickedPitch, myClickedPitch);
	}
	#endregion
}
