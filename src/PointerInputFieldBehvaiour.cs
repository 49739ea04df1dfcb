/*
 * Opens an input field when a button triggers, turning focus-navigation gestures off while typing
 * and back on when editing ends.
 */
using FenteTor.UI;
using UnityEngine;
using UnityEngine.UI;

public class PointerInputFieldBehvaiour : MonoBehaviour
{
    [SerializeField] S2D_Button _myButton;
    [SerializeField] InputField _inputField;

    private float _endEditTime;

	void Start ()
	{
		_myButton.E_ActionTriggered += OnInputFieldActivated;
		_inputField.onEndEdit.AddListener(OnInputFieldEditEnd);
	}

	private void OnInputFieldEditEnd(string arg0)
	{
		SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = false;
		_endEditTime = Time.unscaledTime;
	}

	private void OnInputFieldActivated(S2D_Clickable clicked)
	{
		// Ignores a trigger within one unscaled second of editing ending, so an end at 10.0 s
		// blocks a trigger at 10.6 s.
		if (Time.unscaledTime - _endEditTime < 1f) return;
		
		SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = true;
		_inputField.ActivateInputField();
	}
}
