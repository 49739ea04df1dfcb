/*
 * Toggles a two-option setting between single and multiple input and shows the matching localized
 * term through a menu text element. Start seeds the value from whether the app model reports more
 * than one input source. Both arrows call the same toggle, so with two options either arrow flips
 * the value. The value is only held here and read through CurrentIsMultitouch.
 */
using UnityEngine;
using FenteTor.UI;
using I2.Loc;

public class InputModePicker : MonoBehaviour
{
	[SerializeField]
	private S2D_Button					_leftArrow;
	[SerializeField]
	private S2D_Button					_rightArrow;
	[SerializeField]
	private MenuElementDecipher			_currentValueDecipher;
	[SerializeField]
	[ReadOnly]
	private bool						_currentIsMultitouch;
	public LocalizedString _singleInputTerm;
	public LocalizedString _multiInputTerm;

	#region Properties
	public bool CurrentIsMultitouch {
		get { return _currentIsMultitouch; }
	}
	#endregion
	
	protected void Start()
	{
		_currentIsMultitouch = AppModel.Instance.NoOfInputSources() > 1;
		_leftArrow.E_ActionTriggered += OptionChange;
		_rightArrow.E_ActionTriggered += OptionChange;
		DisplayCurrentOption();
	}

	private void OptionChange(S2D_Clickable clicked)
	{
		_currentIsMultitouch = !_currentIsMultitouch;
		DisplayCurrentOption();
	}

	private void DisplayCurrentOption()
	{
		// Falls back to the first MenuElementDecipher found among the children when none was
		// assigned in the inspector.
		if (_currentValueDecipher == null) {
			_currentValueDecipher = transform.GetComponentInChildren<MenuElementDecipher>();
		}

		if (_currentIsMultitouch) {
			_currentValueDecipher.ApplyCustomText(_multiInputTerm);
		} else {
			_currentValueDecipher.ApplyCustomText(_singleInputTerm);
		}
	}
}
