/*
 * Lays out the Greek-letter buttons for one correct combination and opens the second door only
 * while exactly the required letters are pressed. Setup turns the correct combination into letter
 * indices, adds one random letter from each other combination as a decoy, shuffles all of them and
 * assigns them to the buttons. It also colors the door parts with the chosen sprite. Each button
 * change calls DoButtonCheck, which opens or closes the second door.
 */
using System.Collections.Generic;
using UnityEngine;

public class Type9LetterButtonsController : MonoBehaviour
{
	public Type9SecondDoor secondDoor;
	public Type9LetterButton[] letterButtons;
	public Sprite[] greekLeters;

	public Sprite[] secondDoorParts;
	public SpriteRenderer[] secondDoorSpriteRenderers;

	int[] correctButtonsLetterIndexes;

	public void SetupLetterButtons(string[] allCombinations, int correctCombinationIndex, int doorColorIndex)
	{
		// Trace: for combinations "αβγ", "δεζ", "ηθι", "κλμ" with correct index 2, the correct
		// indices are 6, 7, 8. The decoys could be β, ζ and λ, giving 1, 5, 10, 6, 7, 8 before the
		// shuffle.
		char[] correctLetters = allCombinations[correctCombinationIndex].ToCharArray();

		correctButtonsLetterIndexes = new int[correctLetters.Length];
		for (int i = 0; i < correctLetters.Length; i++)
		{
			correctButtonsLetterIndexes[i] = LetterIndexOf(correctLetters[i]);
		}

		SetupSecondDoor(secondDoorParts[doorColorIndex]);

		List<int> possibleLetterIndexes = new List<int>();

		// Expects exactly four combinations and adds one random letter from each wrong one.
		for (int i = 0; i < 4; i++) // number of combinations is always 4
		{
			if (i != correctCombinationIndex)
			{
				char[] thisCharArray = allCombinations[i].ToCharArray();
				possibleLetterIndexes.Add(LetterIndexOf(thisCharArray[Random.Range(0, thisCharArray.Length)]));
			}
		}
		// Takes only the first three correct letters, so the correct combination needs at least
		// three.
		for (int i = 0; i < 3; i++)
		{
			possibleLetterIndexes.Add(correctButtonsLetterIndexes[i]);
		}
		int[] newIndexes = possibleLetterIndexes.ToArray();
		newIndexes = MyTools.FYShuffle(newIndexes);

		for (int i = 0; i < letterButtons.Length; i++)
		{
			// There are six shuffled indices, so at most six buttons can be set. A decoy that
			// equals one of the correct letters is marked as required too.
			letterButtons[i].SetUpLetterButton(newIndexes[i], greekLeters[newIndexes[i]], MyTools.IsThisValueInArray(newIndexes[i], correctButtonsLetterIndexes));
		}

	}

	void SetupSecondDoor(Sprite doorPartColored)
	{
		foreach (SpriteRenderer _spriteRenderer in secondDoorSpriteRenderers)
		{
			_spriteRenderer.sprite = doorPartColored;
		}
	}

	public void DoButtonCheck()
	{
		// Open and Close both check the door's own state, so repeated calls do nothing.
		if (CorrectGreekLettersPressed())
		{
            secondDoor.Open();
		}
		else if (!CorrectGreekLettersPressed())
		{
			secondDoor.Close();
		}
	}

	/// <summary>
	/// Passes only on an exact match: every required button is pressed and no other button is.
	/// </summary>
	bool CorrectGreekLettersPressed()
	{
		for (int i = 0; i < letterButtons.Length; i++)
		{
			if (letterButtons[i].isRequired && !letterButtons[i].isPressed)
			{
				return false;
			}
			if (!letterButtons[i].isRequired && letterButtons[i].isPressed)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Maps α to ω to 0–23, skipping the final sigma ς. Any other character gives 0, the same as α.
	/// </summary>
	int LetterIndexOf(char letter)
	{
		if (letter == '\u03B1') // α
		{
			return 0;
		}
		if (letter == '\u03B2') // β
		{
			return 1;
		}
		if (letter == '\u03B3') // γ
		{
			return 2;
		}
		if (letter == '\u03B4') // δ
		{
			return 3;
		}
		if (letter == '\u03B5') // ε
		{
			return 4;
		}
		if (letter == '\u03B6') // ζ
		{
			return 5;
		}
		if (letter == '\u03B7') // η
		{
			return 6;
		}
		if (letter == '\u03B8') // θ
		{
			return 7;
		}
		if (letter == '\u03B9') // ι
		{
			return 8;
		}
		if (letter == '\u03BA') // κ
		{
			return 9;
		}
		if (letter == '\u03BB') // λ
		{
			return 10;
		}
		if (letter == '\u03BC') // μ
		{
			return 11;
		}
		if (letter == '\u03BD') // ν
		{
			return 12;
		}
		if (letter == '\u03BE') // ξ
		{
			return 13;
		}
		if (letter == '\u03BF') // ο
		{
			return 14;
		}
		if (letter == '\u03C0') // π
		{
			return 15;
		}
		if (letter == '\u03C1') // ρ
		{
			return 16;
		}
		if (letter == '\u03C3') // σ
		{
			return 17;
		}
		if (letter == '\u03C4') // τ
		{
			return 18;
		}
		if (letter == '\u03C5') // υ
		{
			return 19;
		}
		if (letter == '\u03C6') // φ
		{
			return 20;
		}
		if (letter == '\u03C7') // χ
		{
			return 21;
		}
		if (letter == '\u03C8') // ψ
		{
			return 22;
		}
		if (letter == '\u03C9') // ω
		{
			return 23;
		}

		return 0;
	}

	public void DisableAfterDisarmed()
	{
		foreach (Type9LetterButton _button in letterButtons)
		{
			// Each release also triggers DoButtonCheck.
			_button.SetButtonDepressed();
		}
	}
}
