/*
 * Drives one light button. It cycles through an integer color sequence at a random but fixed
 * interval and swaps sprites, until a press freezes it on the current color. While the module is
 * armed, freezing stores a color string and reports to the parent ModuleType1, and unfreezing
 * clears the string and restarts the cycle. When the module is not armed, input only toggles the
 * look and plays a sound. With one input source a tap toggles the button; with five or more, the
 * button is pressed while held.
 */
using UnityEngine;

public class Type1Button : MonoBehaviour
{
	[Header("Setup")]
	public float colorChangeIntervalMin = 0.3f;
	public float colorChangeIntervalMax = 0.8f;
	/// <summary>
	/// Empty while the button cycles; set when the button is frozen while armed.
	/// </summary>
	[HideInInspector]public string myPressedColor = string.Empty;

    [Header("Reference")]
	public SpriteRenderer myBody;

	[Header("States and materials")]
	public Sprite[] buttonStates;

	[Header("Sounds")]
	public AudioClip seqenceStopSound;
	public AudioClip seqenceStartSound;
	public AudioClip pressSound;

	ModuleType1 module1;
	Module myModule;

	int currentColorNumber;
	int[] colorSequence;

	int currentSeqenceIndex;

	float colorChangeInterval;

	bool isHeld;
	bool isStoped;
	
	void Start ()
	{
		module1 = transform.parent.GetComponent<ModuleType1>();
		myModule = transform.parent.GetComponent<Module>();
	}

	void StartSequence()
	{
		// The interval is chosen only on the first start, so every later restart after a release
		// keeps the same speed.
		if (colorChangeInterval <= 0)
		{
			colorChangeInterval = Random.Range(colorChangeIntervalMin, colorChangeIntervalMax);
		}
		// The first color appears 0.1 s after the start; after that the color changes once per
		// interval.
		InvokeRepeating("NextColor", 0.1f, colorChangeInterval);
	}

	void NextColor()
	{
		if (!isStoped)
		{
			// Steps through the sequence and wraps around: with four values the indices go 0, 1,
			// 2, 3, 0.
			currentColorNumber = colorSequence[currentSeqenceIndex];
			ApplyProperSprite();
			currentSeqenceIndex++;
			if (currentSeqenceIndex >= colorSequence.Length)
			{
				currentSeqenceIndex = 0;
			}
		}
	}

	public void SetColorSeqAndStart(int[] sequence)
	{
		colorSequence = sequence;
		StartSequence();
	}

	void SetButtonPressed()
	{
		// Stops NextColor first. isStoped is set before ApplyProperSprite so that the frozen
		// sprite is picked for the color shown last.
		CancelInvoke();
		isStoped = true;
		ApplyProperSprite();
		if (myModule.isArmed)
		{
			// This string is what AssesCorrectButtons compares with the stage colors parsed from
			// the inspector strings.
			myPressedColor = DetermineCurrentColorName();
			module1.ButtonPressed(isStoped);
			SoundManager.Instance.PlayRandomizedSfx(seqenceStopSound, 0.8f, 1.2f);
		}
		else
		{
			SoundManager.Instance.PlayRandomizedSfx(pressSound, 0.8f, 1.0f);
		}
	}

	void SetButtonDepressed()
	{
		CancelInvoke();
		isStoped = false;
		ApplyProperSprite();
		if (myModule.isArmed)
		{
			myPressedColor = string.Empty;
			module1.ButtonPressed(isStoped);
			SoundManager.Instance.PlaySingle(seqenceStartSound);
			StartSequence();
		}
		else
		{
			SoundManager.Instance.PlayRandomizedSfx(pressSound, 1.1f, 1.3f);
		}
	}

	/// <summary>
	/// Maps 0 to 3 to the strings stored on a press; any other value gives an empty string.
	/// </summary>
	string DetermineCurrentColorName()
	{
		if (currentColorNumber == 0)
		{
			return "grey";
		}
		else if (currentColorNumber == 1)
		{
			return "B";
		}
		else if (currentColorNumber == 2)
		{
			return "R";
		}
		else if (currentColorNumber == 3)
		{
			return "Y";
		}
		return string.Empty;
	}

	/// <summary>
	/// buttonStates holds the cycling sprites at 0–3 and the frozen sprites at 4–7, so a frozen
	/// color 2 uses index 6. Grey is drawn on Default with order 3, and the other colors on
	/// Foreground with order -2.
	/// </summary>
	void ApplyProperSprite()
	{
		if (!isStoped)
		{
			if (currentColorNumber == 0)
			{
				myBody.sprite = buttonStates[0];
				myBody.sortingLayerName = "Default";
				myBody.sortingOrder = 3;
			}
			else
			{
				myBody.sprite = buttonStates[currentColorNumber];
				myBody.sortingLayerName = "Foreground";
				myBody.sortingOrder = -2;
			}
		}
		else if (isStoped)
		{
			if (currentColorNumber == 0)
			{
				myBody.sprite = buttonStates[4];
				myBody.sortingLayerName = "Default";
				myBody.sortingOrder = 3;
			}
			else
			{
				myBody.sprite = buttonStates[currentColorNumber + 4];
				myBody.sortingLayerName = "Foreground";
				myBody.sortingOrder = -2;
			}
		}
	}

// --------------------------------------------------------------------------------
// --------------------------------------------------------------------------------
// -------------------              INPUT STUFF               ---------------------
// --------------------------------------------------------------------------------
// --------------------------------------------------------------------------------

	void OnTouchDown()
	{
		// With a single input source each touch toggles between frozen and cycling.
		if (AppModel.Instance.NoOfInputSources() == 1)
		{
			if (!isStoped)
			{
				SetButtonPressed();
			}
			else if (isStoped)
			{
				SetButtonDepressed();
			}
		}
	}

	void Update()
	{
		// Cleared every frame, so only a touch that OnTouchStay reports again before LateUpdate
		// keeps the button held.
		if (AppModel.Instance.NoOfInputSources() >= 5)
		{
			isHeld = false;
        }
	}

	void OnTouchStay()
	{
		if (AppModel.Instance.NoOfInputSources() >= 5)
		{
			isHeld = true;
        }
	}

	void LateUpdate()
	{
		// Pressed while held and released once the hold ends. With two to four input sources, none
		// of these handlers acts.
		if (AppModel.Instance.NoOfInputSources() >= 5)
		{
			if(isHeld && !isStoped)
			{
				SetButtonPressed();
			}
			else if (!isHeld && isStoped)
			{
				SetButtonDepressed();
			}
		}
	}

	public void DisableAfterDisarmed()
	{
		// Stops the cycle and shows the grey cycling sprite. Because CancelInvoke ran, the
		// sequence does not restart.
		CancelInvoke();
		myBody.sprite = buttonStates[0];
		myBody.sortingLayerName = "Default";
		myBody.sortingOrder = 3;
		currentColorNumber = 0;
		isStoped = false;
	}
}
