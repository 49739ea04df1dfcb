/*
 * Runs a timed color-matching puzzle. At start it shuffles the sequence options and hands three of
 * them to the light buttons. Once a second it compares the shared countdown timer with three
 * boundaries to step through four stages. Each stage draws the next letter from the letter
 * display, turns it into an index 0–6 and takes that letter's three correct colors from the
 * stage's string, which is also sent to the debug panel. Buttons report through ButtonPressed, and
 * when all three are stopped their colors are compared in order with the current correct colors to
 * resolve the disarm.
 */
using System.Collections.Generic;
using UnityEngine;

// numbers in the sequences:  0 - grey    1 - yellow   2 - green    3 - blue

public class ModuleType1 : MonoBehaviour
{
    //all amounts if seconds that module have on Timer should be "<" value, so letters wont draw exactly on this very second
	[Tooltip("If TimeTillBoom is above this time, module will be in stage 1. If its below or equal to this time, module will be in stage 2")]
    public int stage2TimeleftBoundry = 240;
    /// <summary>
    /// With the defaults 240/120/60, CheckStage treats 300 s left as stage 1, 200 s as stage 2, 90
    /// s as stage 3 and 45 s as stage 4.
    /// </summary>
    [Tooltip("If TimeTillBoom is above this time, module will be in stage 2. If its below or equal to this time, module will be in stage 3")]
    public int stage3TimeleftBoundry = 120;
    [Tooltip("If TimeTillBoom is above this time, module will be in stage 3. If its below or equal to this time, module will be in stage 4")]
    public int stage4TimeleftBoundry = 60;

    /// <summary>
    /// UnwrapCorrectCollors splits this on ':' into one entry per letter and indexes it with the
    /// letter's index, so letter D reads the fourth entry. Each entry is split on '|' and must give
    /// at least three parts, because the display text and AssesCorrectButtons read positions 0 to
    /// 2.
    /// </summary>
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 1. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage1CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 2. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage2CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 3. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage3CorrectCollors;
    [Tooltip("Three collors for each letter: A,B,C,D,E,F,G for stage 4. Collors for each letter should be separated by : (colon) and within letter colors should be separated by a |")]
    public string stage4CorrectCollors;

	/// <summary>
	/// RandomSetup shuffles this array and uses only its first three entries, so it needs at least
	/// three.
	/// </summary>
	[Tooltip("0 - grey, 1 - yellow, 2 - green, 3 - blue. Seqence should have at least one of each color. Numbers in seqence separated by a /")]
	public string[] sequenceOptions;

	public Type1Button[] lightButtons;
	public Type1Letter myLetter;

	Module myModule;
	CountDownTimer timer;
	DebugInfoPanel infoPanel;

	/// <summary>
	/// Holds a value from LetterToIndex, 0 to 6, which picks the entry of the stage color string.
	/// </summary>
	int currentLetterIndex;

	/// <summary>
	/// Starts with three entries so the list can be read before the first stage has set it;
	/// UnwrapCorrectCollors replaces its contents at each stage.
	/// </summary>
	List<string> currentlyCorrectColors = new List<string> { "Y", "Y", "Y" };

	/// <summary>
	/// Counts the buttons that are currently stopped: ButtonPressed adds one on a press and takes
	/// one off on a release.
	/// </summary>
	int noOfPressedButtons;

	/// <summary>
	/// Each flag makes its stage run only once, since CheckStage keeps being called every second.
	/// </summary>
	bool stage1Reached;
	bool stage2Reached;
	bool stage3Reached;
	bool stage4Reached;
	
	void Start ()
	{
		myModule = GetComponent<Module> ();
		timer = FindObjectOfType<CountDownTimer>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();
		// RandomSetup needs myModule, which is assigned just above. SetUpLetterOrder must run
		// before the first DrawNextLetter, which comes from the first CheckStage one second later.
		RandomSetup();
		myLetter.SetUpLetterOrder();
		InvokeRepeating("CheckStage", 1, 1);
	}

	/// <summary>
	/// The else-if chain runs at most one stage per call. If the timer is already low, the stages
	/// fire on successive ticks: at 50 s left, stage 2 fires on the first tick, stage 3 on the
	/// second and stage 4 on the third. Stage 1 never fires, because it needs more than 240 s left.
	/// </summary>
	void CheckStage()
	{
		if(!stage1Reached && timer.currentTimeLeft > stage2TimeleftBoundry)
		{
			stage1Reached = true;
			currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
			string correctColorsText = UnwrapCorrectCollors(stage1CorrectCollors, currentLetterIndex);
            if (Debug.isDebugBuild)
                Debug.Log("Stage 1 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctColorsText);
        }
		else if(!stage2Reached && timer.currentTimeLeft <= stage2TimeleftBoundry)
		{
			stage2Reached = true;
			currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
			string correctColorsText = UnwrapCorrectCollors(stage2CorrectCollors, currentLetterIndex);
            if (Debug.isDebugBuild)
                Debug.Log("Stage 2 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctColorsText);
        }
		else if(!stage3Reached && timer.currentTimeLeft <= stage3TimeleftBoundry)
		{
			stage3Reached = true;
			currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
			string correctColorsText = UnwrapCorrectCollors(stage3CorrectCollors, currentLetterIndex);
            if (Debug.isDebugBuild)
                Debug.Log("Stage 3 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctColorsText);
        }
		else if(!stage4Reached && timer.currentTimeLeft <= stage4TimeleftBoundry)
		{
			stage4Reached = true;
			currentLetterIndex = LetterToIndex(myLetter.DrawNextLetter());
			string correctColorsText = UnwrapCorrectCollors(stage4CorrectCollors, currentLetterIndex);
            if (Debug.isDebugBuild)
                Debug.Log("Stage 4 reached at " + timer.currentTimeLeft + "s - letter index: " + currentLetterIndex + " correct colors: " + correctColorsText);
        }
	}

	void RandomSetup()
	{
		// Always 0, which matches the "EXAMPLE: always 0" text shown in the debug panel.
		myModule.exampleIndex = 0;

		sequenceOptions = MyTools.FYShuffle(sequenceOptions);

		// Assumes at least three light buttons; each one gets its own shuffled sequence and starts
		// cycling.
		for (int i = 0; i < 3; i++)
		{
			int[] thisColorSequence = MyTools.ConvertStringArrayToInt(sequenceOptions[i].Split('/'));
			lightButtons[i].SetColorSeqAndStart(thisColorSequence);
		}

	}

	/// <summary>
	/// Any other input, including the "0" that Type1Letter returns for unknown indices, maps to 0,
	/// the same as A.
	/// </summary>
	int LetterToIndex(string letter)
	{
		if (letter == "A")
			return 0;
		if (letter == "B")
			return 1;
		if (letter == "C")
			return 2;
		if (letter == "D")
			return 3;
		if (letter == "E")
			return 4;
		if (letter == "F")
			return 5;
		if (letter == "G")
			return 6;
        return 0;
	}
	
    string UnwrapCorrectCollors(string stagePool, int letterIndex)
	{
		//"Y|Y|Y" : "Y|G|B" : "R|R|R" : "Y|G|R" : "B|B|B" : "Y|B|R" : "G|G|G"
		
        string[] stagePoolString = stagePool.Split(':');

        // Needs at least letterIndex + 1 entries. For example, with "Y|Y|Y" : "Y|G|B" : … and
        // index 1, the list becomes Y, G, B and the text "Y|G|B".
        string[] correctColorsString = stagePoolString[letterIndex].Split('|');
        currentlyCorrectColors.Clear();
        currentlyCorrectColors.AddRange(correctColorsString);
		string textToDisplay = currentlyCorrectColors[0] + "|" + currentlyCorrectColors[1] + "|" + currentlyCorrectColors[2];

		UpdateDebugInfo(textToDisplay);
        return textToDisplay;
	}

	void UpdateDebugInfo(string textToDisplay)
	{
		// Built from this object's name and sent to the panel under the parent's name.
		string infoText = transform.name + ", " + "EXAMPLE: always 0 / " + "current correct colors: " + textToDisplay;
		infoPanel.UpdateModuleInfo(transform.parent.name, infoText);
	}

	public void ButtonPressed(bool isPressed)
	{
		if (isPressed)
		{
			noOfPressedButtons++;
		}
		else
		{
			noOfPressedButtons--;
		}

		// The colors are judged only when the count reaches exactly three, so releasing one button
		// and pressing it again judges them anew.
		if (noOfPressedButtons == 3)
		{
			if (AssesCorrectButtons())
			{
				myModule.ResolveDisarm(true);
			}
			else
			{
				myModule.ResolveDisarm(false);
			}
		}
	}
	
	bool AssesCorrectButtons()
	{
		for (int i = 0; i < lightButtons.Length; i++)
		{
			// Compares the string each button stored when it was stopped with the stage's color
			// for the same position. The loop runs over all light buttons, so the list needs at
			// least as many entries as there are buttons.
			if (lightButtons[i].myPressedColor != currentlyCorrectColors[i])
			{
				return false;
			}
		}
		return true;
	}

	public void SetDisarmed()
	{
		GetComponentInChildren<Type1Letter>().DisableAfterDisarmed();
		foreach (Type1Button _button in lightButtons)
		{
			_button.DisableAfterDisarmed();
		}
		// Stops the repeating CheckStage, so no further letters are drawn after the module is
		// disarmed.
		CancelInvoke();
	}
}
