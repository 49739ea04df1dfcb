/*
 * Gives the buttons shuffled yellow, green and red colours. It opens the main door while the
 * pressed buttons match the target colour counts and closes it otherwise.
 */
using Rnd=UnityEngine.Random;
using UnityEngine;

public class Type9ColorButtonsController : MonoBehaviour {

	public Type9MainDoor mainDoor;
	public Sprite[] sprites;
	public Type9ColorButton[] buttons;
	public Color[] buttonColors;
	public float[] colorSoundPitches;
	// Yellow / Green / Red
	int[] buttonColorIndexes = new int[12] { 0,0,0,0,1,1,1,1,2,2,2,2 };
	int[] correctColorsCounts;
	bool isDisarmed = false;

	public void SetUpColorButtons( int[] _correctColors ) {
		correctColorsCounts = _correctColors;
		// Shuffle order
		buttonColorIndexes = MyTools.FYShuffle(buttonColorIndexes);
		// Setup buttons with new colors
		for( int i = 0; i < buttons.Length; i++ ) {
			// buttonColorIndexes holds four of each colour index, so there can be at most twelve
			// buttons.
			int setIndex = buttonColorIndexes[i];
			Sprite normalSprite = ButtonSprite( setIndex, true );
			Sprite pressedSprite = ButtonSprite( setIndex, false );
			float soundPitch = colorSoundPitches[buttonColorIndexes[i]];
			buttons[i].SetUpButton( setIndex, normalSprite, pressedSprite, soundPitch );
		}
	}

	/// <summary>
	/// Sprites are stored as normal/pressed pairs per colour, so colour 1 pressed returns
	/// sprites[3]; unknown indexes fall back to sprites[0].
	/// </summary>
	Sprite ButtonSprite( int colorIndex, bool normal ) {
		if( colorIndex == 0 && normal ) {
			return sprites[0];
		}
		else if( colorIndex == 0 && !normal ) {
			return sprites[1];
		}
		else if( colorIndex == 1 && normal ) {
			return sprites[2];
		}
		else if( colorIndex == 1 && !normal ) {
			return sprites[3];
		}
		else if( colorIndex == 2 && normal ) {
			return sprites[4];
		}
		else if( colorIndex == 2 && !normal ) {
			return sprites[5];
		}
		else {
			return sprites[0];
		}
	}

	#region Button control
	public void DoButtonCheck() {
		if( isDisarmed ) {
			return;
		}
		// Check to see if any of the correct colors are being pressed
		if( CorrectColorsPressed() ) {
			mainDoor.Open();
		}
		else if( !CorrectColorsPressed() ) {
			mainDoor.Close();
		}
	}

	/// <summary>
	/// Counts must match exactly: with target {1,2,0}, one yellow and two green pass, but any extra
	/// pressed button fails.
	/// </summary>
	bool CorrectColorsPressed() {
		int yellowCount = 0;
		int greenCount = 0;
		int redCount = 0;
		for( int i = 0; i < buttons.Length; i++ ) {
			if( buttons[i].isPressed && buttons[i].myColorIndex == 0 ) {
				yellowCount++;
			}
			else if( buttons[i].isPressed && buttons[i].myColorIndex == 1 ) {
				greenCount++;
			}
			else if( buttons[i].isPressed && buttons[i].myColorIndex == 2 ) {
				redCount++;
			}
		}
		if( correctColorsCounts[0] != yellowCount ) {
			return false;
		}
		if( correctColorsCounts[1] != greenCount ) {
			return false;
		}
		if( correctColorsCounts[2] != redCount ) {
			return false;
		}
		return true;
	}
	#endregion

	public void DisableAfterDisarmed() {
		foreach( Type9ColorButton button in buttons ) {
			button.DisableAfterDisarmed();
		}
		// Set after the loop, so each button's release still runs DoButtonCheck before checks
		// stop.
		isDisarmed = true;
	}
}
