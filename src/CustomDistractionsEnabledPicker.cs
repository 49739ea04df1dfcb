/*
 * Lets the player cycle through localized options with two arrow buttons, wrapping at both ends,
 * and writes the choice to the shared app state. The first option enables distraction effects and
 * any other option disables them. Both the label and the flag are also set once on start.
 */
using FenteTor.UI;
using I2.Loc;

using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class CustomDistractionsEnabledPicker : MonoBehaviour
{
  [SerializeField]
  private S2D_Button _leftArrow;

  [SerializeField]
  private S2D_Button _rightArrow;

  public MenuElementDecipher myText;
	public LocalizedString[] options;
	private int optionsIndex = 0;

  void Start()
  {
    DisplayCurrentOption();
    UpdateStressEffectEnabled();

    _leftArrow.E_ActionTriggered += OptionDown;
    _rightArrow.E_ActionTriggered += OptionUp;
  }


	public void OptionDown(S2D_Clickable clicked)
	{
	  // Example with three options: stepping down from 0 gives -1, which wraps to 2.
	  optionsIndex--;
	  if (optionsIndex < 0)
	  {
	    optionsIndex = options.Length - 1;
	  }
	  DisplayCurrentOption();
	  UpdateStressEffectEnabled();
	}

	public void OptionUp(S2D_Clickable clicked)
	{
	  optionsIndex++;
	  // Stepping up from the last index, 2 of 3, wraps back to 0.
	  if (optionsIndex >= options.Length)
	  {
	    optionsIndex = 0;
	  }
	  DisplayCurrentOption();
	  UpdateStressEffectEnabled();
	}

	private void DisplayCurrentOption()
	{
		myText.ApplyCustomText(options[optionsIndex]);
	}

  /// <summary>
  /// Enables or disables stress effects based on selected value, index 0 is enabling
  /// </summary>
  private void UpdateStressEffectEnabled()
  {
    if (optionsIndex == 0)
    {
      AppState.Instance.distractionEnabled = true;
      if(Debug.isDebugBuild)
        Debug.Log("Distraction effects enabled");
    }
    else
    {
      AppState.Instance.distractionEnabled = false;
      if(Debug.isDebugBuild)
        Debug.Log("Distraction effects disabled");
    }
  }
}
