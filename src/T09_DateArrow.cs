/*
 * Turns a touch on an arrow into a step of the parent T09_DatePicker: North raises the digit,
 * South lowers it, and the arrow shows its down sprite until the touch is released or leaves it.
 */
using UnityEngine;

public class T09_DateArrow : MonoBehaviour {

	public Sprite upSprite;
	public Sprite downSprite;
	public ArrowDirection myArrowDirection;

	T09_DatePicker myPicker;
	SpriteRenderer mySpriteRenderer;

	// Use this for initialization
	void Start () {
		myPicker = GetComponentInParent<T09_DatePicker>();
		mySpriteRenderer = GetComponent<SpriteRenderer>();
		mySpriteRenderer.sprite = upSprite;
	}

	// Touch events
	void OnTouchDown() {
		if( myArrowDirection == ArrowDirection.North ) {
			myPicker.DateUp();
		}
		else if( myArrowDirection == ArrowDirection.South ) {
			myPicker.DateDown();
		}
		mySpriteRenderer.sprite = downSprite;
	}

	// Touch events
	void OnTouchUp() {
		mySpriteRenderer.sprite = upSprite;
	}

	// Touch events
	void OnTouchExit() {
		mySpriteRenderer.sprite = upSprite;
	}
}
