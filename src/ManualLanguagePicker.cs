/*
 * Extends the language picker to browse the manuals listed in the bundled manualVersion resource
 * for the current input setup, showing each one's native name and flag. Start builds the list and
 * starts one flag download per language. It then picks the system language, otherwise English,
 * otherwise the first entry. The public LanguageDown and LanguageUp wrap the index and redisplay
 * after briefly hiding the elements. Start is overridden without calling the base, so the base
 * arrow subscriptions and language list are never set up.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManualLanguagePicker : LanguagePicker
{
	[SerializeField]
	private TextMeshProUGUI _languageNameLabel;
	[SerializeField]
	private Image _manualImage;
	[SerializeField]
	private RawImage _flagImage;

	private int _currentLanguageIndex;
	private System.Collections.Generic.List<ManualLangageVO> _availableLanguages;

	protected override void Start()
	{
		// The languages are those of the bundled manual list for this input setup.
		var manuals = LitJson.JsonMapper.ToObject<AvailableManualsVO>((Resources.Load("manualVersion") as TextAsset).text);
		_availableLanguages = ManualVersionHelper.ManualsForCurrentPlatform(manuals).Select(m => new ManualLangageVO(m)).ToList();
		_flagImage.enabled = false;
		foreach (var language in _availableLanguages) {
			StartCoroutine(CoR_DownloadFlag(language));
		}

		var starterManual = _availableLanguages.FirstOrDefault(m => m.ManualData.LanguageCode == LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
		if (starterManual == null) {
			starterManual = _availableLanguages.FirstOrDefault(m => m.ManualData.LanguageCode == "en");
		}
		if (starterManual != null) {
			_currentLanguageIndex = _availableLanguages.IndexOf(starterManual);
		} else {
			// This branch is also reached when the list is empty; DisplayCurrentLanguage then
			// returns early.
			_currentLanguageIndex = 0;
		}

		DisplayCurrentLanguage();
	}

	public void LanguageDown()
	{
		_currentLanguageIndex --;
		if (_currentLanguageIndex < 0) {
			_currentLanguageIndex = _availableLanguages.Count -1;
		}
		StartCoroutine(CoR_DisplayWaiter());
	}

	public void LanguageUp()
	{
		_currentLanguageIndex ++;
		if (_currentLanguageIndex >= _availableLanguages.Count) {
			_currentLanguageIndex = 0;
		}
		StartCoroutine(CoR_DisplayWaiter());
	}

	private IEnumerator CoR_DisplayWaiter()
	{
		_manualImage.enabled = false;
		_languageNameLabel.enabled = false;
		_flagImage.enabled = false;
		yield return new WaitForSeconds(0.03f);
		DisplayCurrentLanguage();
	}

	public override void DisplayCurrentLanguage()
	{
		if (_availableLanguages.Count <= 0) return;

		_manualImage.enabled = true;
		if (_availableLanguages[_currentLanguageIndex].FlagTex != null) {
			_flagImage.texture = _availableLanguages[_currentLanguageIndex].FlagTex;
		}
		// The flag is shown only once its texture has finished downloading; until then the blank
		// texture stays hidden.
		if (_availableLanguages[_currentLanguageIndex].IsFlagDownloaded) {
			_flagImage.enabled = true;
		} else {
			_flagImage.enabled = false;
		}
		_languageNameLabel.text = _availableLanguages[_currentLanguageIndex].LanguageNativeName;
		_languageNameLabel.enabled = true;
	}

	private IEnumerator CoR_DownloadFlag(ManualLangageVO language)
	{
		WWW www = new WWW(language.FlagURL);
		yield return www;
		if (www.error == null) {
			www.LoadImageIntoTexture(language.FlagTex);
			language.FlagTex.Apply();
			language.IsFlagDownloaded = true;
			// Downloads finish in any order, so the flag is revealed here only if its language is
			// still the one on screen. Otherwise it appears when the player returns to that
			// language.
			if (_availableLanguages[_currentLanguageIndex] == language) {
				_flagImage.enabled = true;
			}
		} else {
			if (Debug.isDebugBuild) Debug.LogWarning("Could not load flag texture from URL: " + language.FlagURL);
		}
		www.Dispose();
	}
}
