/*
 * Cycles through localized time difficulty labels with the arrow buttons, wrapping at both ends.
 * It maps the shown position to a TimeDifficulty value kept in CurrentTimeDiffSelected.
 */
using I2.Loc;
using FenteTor.UI;
using UnityEngine;

public class CustomTimeDiffPicker : MonoBehaviour {

    [SerializeField] private S2D_Button _leftArrow;
    [SerializeField] private S2D_Button _rightArrow;

    public MenuElementDecipher myText;
    public TimeDifficulty CurrentTimeDiffSelected;

    [Space(10)]
    public LocalizedString[] options;

    private int optionsIndex;

    // Use this for initialization
    void Start()
    {
        DisplayCurrentOption();
        UpdateTimeDiff();

        _leftArrow.E_ActionTriggered += OptionDown;
        _rightArrow.E_ActionTriggered += OptionUp;
    }

    /// <summary>
    /// The clicked argument is ignored; both directions only move the index and refresh the label
    /// and the value.
    /// </summary>
    public void OptionDown(S2D_Clickable clicked)
    {
        optionsIndex--;
        if (optionsIndex < 0)
        {
            optionsIndex = options.Length - 1;
        }
        DisplayCurrentOption();
        UpdateTimeDiff();
    }

    public void OptionUp(S2D_Clickable clicked)
    {
        optionsIndex++;
        if (optionsIndex >= options.Length)
        {
            optionsIndex = 0;
        }
        DisplayCurrentOption();
        UpdateTimeDiff();
    }

    void DisplayCurrentOption()
    {
        myText.ApplyCustomText((string)options[optionsIndex]);
    }

    void UpdateTimeDiff()
    {
        if (optionsIndex == 0)
        {
            CurrentTimeDiffSelected = TimeDifficulty.Beginner;
        }
        else if (optionsIndex == 1)
        {
            CurrentTimeDiffSelected = TimeDifficulty.Normal;
        }
        else if (optionsIndex == 2)
        {
            CurrentTimeDiffSelected = TimeDifficulty.Expert;
        }
        else
        {
            // Positions from 3 upward, if more labels are added, all count as Beginner.
            CurrentTimeDiffSelected = TimeDifficulty.Beginner;
        }

        if (Debug.isDebugBuild)
        {
            Debug.Log("Time difficulty set to: " + CurrentTimeDiffSelected);
        }
    }
}
