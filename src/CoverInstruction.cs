/*
 * Fades in a hint once a delay runs out. StartCountdown sets the delay and starts a per-frame
 * countdown, and ResetDelay puts the longer delay back. StopCountdown ends the countdown for good
 * and fades the hint out if it is showing.
 */
using UnityEngine;
using System.Collections;

public class CoverInstruction : MonoBehaviour {

	FaderUITMText myFader;
	bool isDisabled = false;
	[SerializeField] private float currentDelay = 0;
	public float initialDelayToShow = 6.0f;
	public float newDelayOnScrewTouch = 8.0f;
	bool isVisible = false;

	// Use this for initialization
	void Start () {
		myFader = GetComponent<FaderUITMText>();
	}

	public void StartCountdown () {
		currentDelay = initialDelayToShow;
		
		// After StopCountdown, isDisabled stays true, so later calls only set the delay.
		if (!isDisabled) {
			StartCoroutine(Countdown());
		}
	}

	public void ResetDelay () {
		currentDelay = newDelayOnScrewTouch;
	}

	public void StopCountdown () {
		StopAllCoroutines();
		isDisabled = true;
		if (isVisible) {
			myFader.FadeOut(2,0);
			isVisible = false;
		}
	}
	
	IEnumerator Countdown () {
		while (currentDelay > 0) {
			currentDelay -= Time.deltaTime;
			yield return null;
		}	
		
		if (myFader != null) {
			myFader.FadeIn(4,1);
		}
		isVisible = true;
		
	}
	
}
