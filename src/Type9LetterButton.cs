/*
 * A toggle button that shows one Greek letter. The controller gives it a letter index, its sprite
 * and whether it is required. Each press or release swaps the sprite, plays a sound at a pitch
 * fixed at setup and asks the controller to recheck every button.
 */
using DG.Tweening;
using FenteTor;
using UnityEngine;

public class Type9LetterButton : MonoBehaviour
{
	public Sprite normalSprite;
	public Sprite pressedSprite;

	public AudioClip pressedSound;
	public AudioClip depressedSound;

	public bool isPressed;

	public int myLetterIndex;
	public bool isRequired;

	private Type9LetterButtonsController myController;
    private SpriteRenderer myButtonSprite;
    private SpriteRenderer myLetterSprite;

	private float myPressedPitch;
	private float myDepressedPitch;

	void Start()
	{
		myController = transform.parent.GetComponent<Type9LetterButtonsController>();
	}

    /// <summary>
    /// Must run before any touch, because it caches the renderers that the press and release
    /// handlers use. The letter renderer is read from the first child.
    /// </summary>
    public void SetUpLetterButton(int letterIndex, Sprite letterSprite, bool _isRequired)
	{
		myButtonSprite = GetComponent<SpriteRenderer>();
		myButtonSprite.sprite = normalSprite;
		myLetterSprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
		myLetterSprite.sprite = letterSprite;
		myLetterIndex = letterIndex;
		isRequired = _isRequired;
		// The same value is passed as both bounds of the pitch range, so each button keeps one
		// pitch until it is set up again.
		myPressedPitch = Random.Range(1f, 1.4f);
		myDepressedPitch = Random.Range(0.8f, 1f);
	}

    void SetButtonPressed()
    {
        myButtonSprite.sprite = pressedSprite;
        SoundManager.Instance.PlayRandomizedSfx(pressedSound, myPressedPitch, myPressedPitch);
        isPressed = true;
        myController.DoButtonCheck();
    }

    public void SetButtonDepressed()
    {
        myButtonSprite.sprite = normalSprite;
        // The release sound plays only if the button was actually pressed, so forced releases of
        // idle buttons by the door or on disarm stay silent.
        if (isPressed)
        {
            SoundManager.Instance.PlayRandomizedSfx(depressedSound, myDepressedPitch, myDepressedPitch);
        }
        isPressed = false;
        // The controller rechecks even when the state did not change, which can open or close the
        // second door.
        myController.DoButtonCheck();
    }
	
// --------------------------------------------------------------------------------
// --------------------------------------------------------------------------------
// -------------------              INPUT STUFF               ---------------------
// --------------------------------------------------------------------------------
// --------------------------------------------------------------------------------

    void OnTouchDown()
    {
        // Each touch flips the state.
        if (!isPressed)
        {
            SetButtonPressed();
        }
        else if (isPressed)
        {
           SetButtonDepressed();
        }
    }
}
