/*
 * Sets up a three-part panel. It shows a name and a main Greek-letter sprite, gives a target date
 * to the date controller, target colour counts to the colour controller, and four letter options
 * with one chosen index to the letter controller. It then writes a summary to the debug panel. The
 * name entry is random, or taken from module.exampleIndex when the module is not random; the
 * letter sprite and letter combination are random in both cases. The letter sprite's index also
 * selects which colour section of the name entry is used.
 */
using UnityEngine;
using Rnd = UnityEngine.Random;
using TMPro;

public class ModuleType9 : MonoBehaviour {

	public Type9ColorButtonsController colorController;
	public Type9LetterButtonsController letterController;
	public Type9DateButtonsController dateController;
	public TextMeshPro famousName;
	public SpriteRenderer mainGreekLetter;
	public Sprite[] mainGreekLetterOptions;

	public string[] nameColorsCombinations;
	public string[] colorToGreekLetersCombinations;
	Module module;
	DebugInfoPanel infoPanel;

	// Use this for initialization
	void Start () {
		module = GetComponent<Module>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();
		if( module.isRandomlyGenerated ) {
			RandomSetup();
		}
		else if( !module.isRandomlyGenerated ) {
			NonRandomSetup( module.exampleIndex );
		}
	}

	void RandomSetup() {
		int randomNameIndex = Rnd.Range(0, nameColorsCombinations.Length);
		module.exampleIndex = randomNameIndex;
		// Set up what famous name which will contain correct colors
		int randomMainLetterIndex = Rnd.Range(0, mainGreekLetterOptions.Length);
		mainGreekLetter.sprite = mainGreekLetterOptions[randomMainLetterIndex];
		// Generate combo of first depecting colored categories, and letters order
		int randomColorLetterIndex = Rnd.Range(0, colorToGreekLetersCombinations.Length);

		string infoText = UnwrapNameColorString(nameColorsCombinations[randomNameIndex], randomMainLetterIndex);
		infoText += UnwrapColorGreekLettersString(colorToGreekLetersCombinations[randomColorLetterIndex]);
		UpdateDebugInfo(infoText);
	}

	void NonRandomSetup( int exampleIndex ) {
		// An index at or past the end falls back to example 0, and is written back so the debug
		// text matches.
		if( exampleIndex >= nameColorsCombinations.Length ) {
			exampleIndex = 0;
			module.exampleIndex = 0;
		}

		int randomMainLetterIndex = Rnd.Range(0, mainGreekLetterOptions.Length);
		mainGreekLetter.sprite = mainGreekLetterOptions[randomMainLetterIndex];
		int randomColorLetterIndex = Rnd.Range(0, colorToGreekLetersCombinations.Length);

		string infoText = UnwrapNameColorString(nameColorsCombinations[exampleIndex], randomMainLetterIndex);
		infoText += UnwrapColorGreekLettersString(colorToGreekLetersCombinations[randomColorLetterIndex]);
		UpdateDebugInfo(infoText);
	}

	// Start people full name text, and generate date sequence to cross reference
	string UnwrapNameColorString( string toUnwrap, int greekLetterIndex ) {
		string infoText = string.Empty;
		// Split into first section 
		string[] firstDimension = toUnwrap.Split('|');
		famousName.text = firstDimension[0];
		// Date sequence is in 0,0,0,0 form, so commas are stripped as for the colours below
		int[] correctDateSequence = MyTools.ConvertStringToIntArray( firstDimension[1].Replace(",", string.Empty) );
		dateController.SetUpCorrectDate( correctDateSequence );
		infoText = "  Date: " + firstDimension[1];
		// Contains colors 3,2,2, 1,3,4, 2,2,3,...
		string colorSequence = firstDimension[greekLetterIndex + 2];
		colorSequence = colorSequence.Replace(",", string.Empty);
		int[] correctColorCount = MyTools.ConvertStringToIntArray( colorSequence );
		colorController.SetUpColorButtons( correctColorCount );
		// The first three values are read as the yellow, green and red counts, the same order as
		// the colour controller's indexes.
		infoText += "  Colors: " + correctColorCount[0] + "Y " + correctColorCount[1] + "G " + correctColorCount[2] + "R";
		return infoText;
	}


	// Continue, random color, and random order between 0,1,2,3, letter options
	string UnwrapColorGreekLettersString( string toUnwrap ) {
		string infoText = string.Empty;
		// Split into first section 
		string[] firstDimension = toUnwrap.Split('|');
		int indexForPercentMatch;
		// A failed parse leaves indexForPercentMatch at 0, which is still passed on.
		if( int.TryParse( firstDimension[0], out indexForPercentMatch ) == false ) {
			if( Debug.isDebugBuild ) {
				Debug.LogError("Could not parse color index");
			}
		}

		// Select random mach
		int randomIndex = Rnd.Range( 0, firstDimension.Length - 1 );
		string[] letterCombinations = new string[4];
		letterCombinations[0] = firstDimension[1];
		letterCombinations[1] = firstDimension[2];
		letterCombinations[2] = firstDimension[3];
		letterCombinations[3] = firstDimension[4];

		letterController.SetupLetterButtons(letterCombinations, randomIndex, indexForPercentMatch );
		infoText = "  Letters: " + letterCombinations[randomIndex];
		return infoText;
	}

	void UpdateDebugInfo( string textToDisplay ) {
		// description : name, colors & letters
		string output = this.name + ", EXAMPLE: " + module.exampleIndex + textToDisplay;
		infoPanel.UpdateModuleInfo( transform.parent.name, output );
	}

	public void SetDisarmed() {
		colorController.DisableAfterDisarmed();
		letterController.DisableAfterDisarmed();
	}
}
