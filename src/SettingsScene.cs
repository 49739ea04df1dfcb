/*
 * Drives the settings menu: Start hides controls that do not apply to the current platform, syncs
 * the standalone toggles with the live settings and hooks up debug buttons. Toggle handlers apply
 * their value immediately. The language and the Android input mode are only committed in
 * LoadBackScene, so they take effect when the player leaves through back or cancel.
 */
using UnityEngine;
using FenteTor.UI;

public class SettingsScene : SceneManagerBase
{
	[SerializeField] LanguagePicker _languagePicker;
	[SerializeField] InputModePicker _inputModePicker;

	[SerializeField] S2D_Toggle_Simple _vSyncToggle;
	[SerializeField] S2D_Toggle_Simple _softwareCursorToggle;

	[SerializeField] GameObject _restoreGroup;
	[SerializeField] GameObject _inputModeGroup;
	[SerializeField] GameObject _vSyncGroup;
	[SerializeField] GameObject _softwareCursorGroup;

	[SerializeField] S2D_Button _debugShortcutButton;
	[SerializeField] S2D_Button _debugResetPrefsButton;
	[SerializeField] S2D_Button _debugLocalizationDownloadButton;

	protected override void Start()
	{
		_languagePicker.DisplayCurrentLanguage();
		AdjustAvailableElements();

		if (Platform.IsStandalone)
		{
			_vSyncToggle.SetToggleState(QualitySettings.vSyncCount == 0 ? ToggleState.Disabled : ToggleState.Enabled);
			// The state is set before subscribing, so any change event raised by SetToggleState
			// here does not reach the handler.
			_vSyncToggle.E_ToggleStateChanged += OnVSyncToggleStateChanged;

			_softwareCursorToggle.SetToggleState((SoftwareCursor.IsSoftwareCursor ? ToggleState.Enabled : ToggleState.Disabled));
			_softwareCursorToggle.E_ToggleStateChanged += OnSoftwareCursorToggleStateChanged;
		}

		if (Platform.AllowDebugElements)
		{
			// Subscribed under the same flag that AdjustAvailableElements uses to show these
			// buttons.
			_debugShortcutButton.E_ActionTriggered += OnShortcutClicked;
			_debugResetPrefsButton.E_ActionTriggered += OnResetPrefsClicked;
			_debugLocalizationDownloadButton.E_ActionTriggered += OnDownloadLocalizationClicked;
		}

		base.Start();
	}

	void OnDownloadLocalizationClicked(S2D_Clickable clicked)
	{
		Debug.Log("Importing language data from Web...");
		I2.Loc.LocalizationManager.Sources[0].Import_Google(true, false);
	}

	void OnResetPrefsClicked(S2D_Clickable clicked)
	{
		PrefsManager.ResetAllPlayerPrefs();
		// Clears both storage layers, the prefs kept by PrefsManager and the keys in
		// PersistentData.
		PersistentData.DeleteAll();
		Debug.Log("Player prefs deleted");
	}

	void OnShortcutClicked(S2D_Clickable clicked)
	{
		int gamesWon = PrefsManager.GetTotalGamesWonCount();
		// Adds one win before loading the win scene, so its review logic, which reads this count,
		// sees a new win.
		PrefsManager.SetTotalGamesWonCount(gamesWon + 1);
		LevelManager.Instance.LoadLevel("03a_Win");
	}

	void AdjustAvailableElements()
	{
		_restoreGroup.SetActive(Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.AppleTV);
		_inputModeGroup.SetActive(Platform.Current == PlatformType.Android);
		_vSyncGroup.SetActive(Platform.IsStandalone);
		_softwareCursorGroup.SetActive(Platform.IsStandalone);
		_debugShortcutButton.gameObject.SetActive(Platform.AllowDebugElements);
		_debugResetPrefsButton.gameObject.SetActive(Platform.AllowDebugElements);
		_debugLocalizationDownloadButton.gameObject.SetActive(Platform.AllowDebugElements);
	}

	void OnVSyncToggleStateChanged()
	{
		if (_vSyncToggle.CurrentToggleState == ToggleState.Enabled)
		{
			// 1 waits for every vertical blank and 0 turns sync off; either choice is then stored
			// under the "vsync" key.
			QualitySettings.vSyncCount = 1;
			if (Debug.isDebugBuild)
			{
				Debug.Log("VSYNC enabled");
			}
		}
		else
		{
			QualitySettings.vSyncCount = 0;
			if (Debug.isDebugBuild)
			{
				Debug.Log("VSYNC disabled");
			}
		}
		PersistentData.SetBool("vsync", _vSyncToggle.CurrentToggleState == ToggleState.Enabled);
	}

	void OnSoftwareCursorToggleStateChanged()
	{
		SoftwareCursor.SetIsSoftware(_softwareCursorToggle.CurrentToggleState == ToggleState.Enabled);
		if (Debug.isDebugBuild)
			Debug.Log("Cursor is software: " + SoftwareCursor.IsSoftwareCursor);
	}

	protected override void LoadBackScene(S2D_Clickable clickable)
	{
		// Written to PersistentData and applied to the localization manager before the base loads
		// the next scene.
		PersistentData.SetString("selected_language", _languagePicker.currentlySelectedLanguage);
		I2.Loc.LocalizationManager.CurrentLanguage = _languagePicker.currentlySelectedLanguage;
		if (Debug.isDebugBuild)
			Debug.Log("Current language set to: " + I2.Loc.LocalizationManager.CurrentLanguage);

		if (Platform.Current == PlatformType.Android)
		{
			// Multitouch maps to five input sources, single mode to one.
			AppModel.Instance.SetInputSourceCount(_inputModePicker.CurrentIsMultitouch ? 5 : 1);
		}

		base.LoadBackScene(clickable);
	}
}
