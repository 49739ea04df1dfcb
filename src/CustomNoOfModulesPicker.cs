/*
 * Lets the arrow buttons cycle the custom module count through 3, 4 and 6, wrapping at both ends.
 * Each step shows the count and picks the matching scene name. When a controller is set, it also
 * passes the count on as the number of available slots.
 */
using FenteTor.UI;
using UnityEngine;

public class CustomNoOfModulesPicker : MonoBehaviour
{
    [SerializeField] private S2D_Button _leftArrow;
    [SerializeField] private S2D_Button _rightArrow;

    public MenuElementDecipher myText;
    public string CurrentSceneSelected;

    public SlotModulesPickersController ModulesPickersController;
    private int optionsIndex;
    private int[] options = {3, 4, 6};

	// Use this for initialization
	void Start ()
	{
	    DisplayCurrentOption();
        // Start shows the first count, 3, and its scene, but it does not push a slot count to the
        // controller.
        UpdateSceneName(options[optionsIndex]);

        _leftArrow.E_ActionTriggered += OptionDown;
	    _rightArrow.E_ActionTriggered += OptionUp;
	}
	
    void OptionDown(S2D_Clickable clicked)
    {
        // Stepping down from index 0 wraps to the last entry, so 3 becomes 6 and the scene becomes
        // 02c_MainExpert.
        optionsIndex--;
        if (optionsIndex < 0)
        {
            optionsIndex = options.Length - 1;
        }
        DisplayCurrentOption();
        UpdateSceneName(options[optionsIndex]);

        if (ModulesPickersController != null)
        {
            ModulesPickersController.SetAvailableSlots(options[optionsIndex]);
        }
    }

    void OptionUp(S2D_Clickable clicked)
    {
        optionsIndex++;
        if (optionsIndex >= options.Length)
        {
            optionsIndex = 0;
        }
        DisplayCurrentOption();
        UpdateSceneName(options[optionsIndex]);

        if (ModulesPickersController != null)
        {
            ModulesPickersController.SetAvailableSlots(options[optionsIndex]);
        }
    }

    void DisplayCurrentOption()
    {
        myText.ApplyCustomText(options[optionsIndex].ToString());
    }

    void UpdateSceneName(int noOfModules)
    {
        if (noOfModules == 3)
        {
            CurrentSceneSelected = "02a_MainBeginner";
        }
        else if (noOfModules == 4)
        {
            CurrentSceneSelected = "02b_MainNormal";
        }
        else if (noOfModules == 6)
        {
            CurrentSceneSelected = "02c_MainExpert";
        }
        else
        {
            // Any count outside 3, 4 and 6 falls back to the beginner scene.
            CurrentSceneSelected = "02a_MainBeginner";
        }
    }
}
