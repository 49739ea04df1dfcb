/*
 * Lets the player step through every language I2 Localization lists, wrapping at both ends, and
 * shows each language's native name through a menu text element. Start loads the list and finds
 * the index of the current language, and the arrows move that index. Start itself displays
 * nothing, so the label is filled only after an arrow press or a direct call to
 * DisplayCurrentLanguage. The choice is exposed in currentlySelectedLanguage but is not applied to
 * localization here.
 */
using System.Collections.Generic;
using UnityEngine;
using FenteTor.UI;

public class LanguagePicker : MonoBehaviour
{
	[SerializeField]
	private S2D_Button					_leftArrow;
	[SerializeField]
	private S2D_Button					_rightArrow;
	[SerializeField]
	private MenuElementDecipher			_languageNameDecipher;

	[ReadOnly]
	public string						currentlySelectedLanguage;

	private List<string>				_languages;
	private int							_currentIndex;

	protected virtual void Start()
	{
		_languages = I2.Loc.LocalizationManager.GetAllLanguages(true);
		if (Debug.isDebugBuild) Debug.Log(_languages.ToOneLineString(" | "));
		_currentIndex = _languages.IndexOf(I2.Loc.LocalizationManager.CurrentLanguage);
		_leftArrow.E_ActionTriggered += LanguageDown;
		_rightArrow.E_ActionTriggered += LanguageUp;
	}

	private void LanguageDown(S2D_Clickable clicked)
	{
		_currentIndex--;
		if (_currentIndex < 0) {
			_currentIndex = _languages.Count -1;
		}
		DisplayCurrentLanguage();
	}

	private void LanguageUp(S2D_Clickable clicked)
	{
		_currentIndex ++;
		if (_currentIndex >= _languages.Count) {
			_currentIndex = 0;
		}
		DisplayCurrentLanguage();
	}

	public virtual void DisplayCurrentLanguage()
	{
		if (_languageNameDecipher == null) {
			_languageNameDecipher = transform.GetComponentInChildren<MenuElementDecipher>();
		}
		currentlySelectedLanguage = _languages[_currentIndex];
		// Reads the Settings/NativeLanguageName term in the selected language rather than the
		// current one, so each entry is named in its own language.
		_languageNameDecipher.ApplyCustomText(I2.Loc.LocalizationManager.GetTranslation("Settings/NativeLanguageName", FixForRTL_IfNeeded: true, maxLineLengthForRTL: 0, ignoreRTLnumbers: true, applyParameters: false, localParametersRoot: null, overrideLanguage: _languages[_currentIndex]));
	}
}
