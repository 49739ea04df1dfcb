/*
 * Shows one module slot with left and right arrows. The arrows hand this picker to the scene's
 * SlotModulesPickersController. The label only changes through DisplayModule or SetLocked.
 * SetUpPicker must run first, since it finds the text element and controller that the other
 * methods use.
 */
using UnityEngine;
using TMPro;
using FenteTor.UI;

public class SlotModulePicker : MonoBehaviour
{

	public TextMeshProUGUI myValueLabel;
	[SerializeField] S2D_Button _leftArrow;
	[SerializeField] S2D_Button _rightArrow;

	[HideInInspector] public ModuleDeffinition currentModule;
	MenuElementDecipher myText;
	SlotModulesPickersController myController;

	[SerializeField] bool _slotAvailable = false;
	public bool SlotAvailable
	{
		get
		{
			return _slotAvailable;
		}
	}

	public void SetUpPicker(ModuleDeffinition _currentModule)
	{
		// Each call subscribes the arrow handlers again; the slot stays unavailable until
		// SetUnlocked runs.
		myText = GetComponentInChildren<MenuElementDecipher>();
		currentModule = _currentModule;
		myText.ApplyCustomText(I2.Loc.LocalizationManager.GetTranslation(currentModule.ModuleNameTranslationKey));
		myController = FindObjectOfType<SlotModulesPickersController>();
		_leftArrow.E_ActionTriggered += OptionDown;
		_rightArrow.E_ActionTriggered += OptionUp;
		_slotAvailable = false;
	}

	public void OptionDown(S2D_Clickable clicked)
	{
		myController.SlotOptionDown(this);
	}

	public void OptionUp(S2D_Clickable clicked)
	{
		myController.SlotOptionUp(this);
	}

	public void DisplayModule(ModuleDeffinition _newModule)
	{
		currentModule = _newModule;
		myText.ApplyCustomText(I2.Loc.LocalizationManager.GetTranslation(currentModule.ModuleNameTranslationKey));
	}

	public void SetLocked(ModuleDeffinition _randomModuleValue)
	{
		// The text is only re-translated when the module actually changes. The label is then
		// dimmed to 40% alpha, and both arrows are disabled and removed from focus navigation.
		if (currentModule != _randomModuleValue)
		{
			currentModule = _randomModuleValue;
			myText.ApplyCustomText(I2.Loc.LocalizationManager.GetTranslation(currentModule.ModuleNameTranslationKey));
		}

		myValueLabel.color = new Color(myValueLabel.color.r, myValueLabel.color.g, myValueLabel.color.b, 0.4f);
		_leftArrow.Disable("notAvailable");
		_leftArrow.GetComponent<FocusableElement>().IsFocusable = false;
		_rightArrow.Disable("notAvailable");
		_rightArrow.GetComponent<FocusableElement>().IsFocusable = false;

		_slotAvailable = false;
	}

	public void SetUnlocked()
	{
		myValueLabel.color = new Color(myValueLabel.color.r, myValueLabel.color.g, myValueLabel.color.b, 1f);
		// Uses the same reason key as SetLocked, restoring full alpha and focus.
		_leftArrow.ReEnable("notAvailable");
		_leftArrow.GetComponent<FocusableElement>().IsFocusable = true;
		_rightArrow.ReEnable("notAvailable");
		_rightArrow.GetComponent<FocusableElement>().IsFocusable = true;

		_slotAvailable = true;
	}
}
