/*
 * Holds the manual's colour theme and font size multiplier as a singleton, saving both through
 * PersistentData and loading each lazily on first read. The theme button steps through the
 * serialized themes, saves the index, raises E_ManualThemeChanged and recolours the camera and
 * gradients. The font buttons and FontSizeUp/Down change CurrentFontMultiplier, whose setter
 * clamps, notifies, saves and has the scroller resize. Start picks side margins and the font cap
 * from the screen resolution, and in the editor it reapplies them whenever the resolution changes.
 */
using I2.Loc;
using FenteTor.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ManualThemes : NonSpawnSingletonGO<ManualThemes> {

	#region definitions

	public delegate void ManualFontMultiplierChanged(float newMultiplier);
	public delegate void ManualThemChanged(ManualThemeColors currentThemeColors);


	#endregion

	#region serialized values

	[Header("Config")]
	[SerializeField] private string _mainTextButtonPrefix = "•<indent=5em>";
	[SerializeField] private string _moduleTipPrefix = "<indent=5em>•<indent=12em>";

	[Header("References")]
	[SerializeField] private Camera _camera;
	[SerializeField] private Image _topGradient;
	[SerializeField] private Image _bottomGradient;


	[SerializeField] private GameObject _styleDefinersGO;
	[SerializeField] private TextMeshProUGUI _headerStyleDefiner;
	[SerializeField] private TextMeshProUGUI _paragraphStyleDefiner;
	[SerializeField] private TextMeshProUGUI _labelStyleDefiner;

	[SerializeField] private RectTransform _contentBox;

	[Space(10)]
	[SerializeField] private S2D_Button _fontSizeDownButton;
	[SerializeField] private S2D_Button _fontSizeUpButton;

	[Space(10)]
	[SerializeField] private S2D_Button _nextThemeButton;
	[SerializeField] private TextMeshProUGUI _themeNameLabel;

	[Space(10)]
	[SerializeField] private S2D_ContentScroll _scroller;


	[Space(20)]
	[SerializeField] private ManualThemeColors[] _themes;

	#endregion

	#region public events

	public event ManualFontMultiplierChanged E_FontMultiplierChanged;
	public event ManualThemChanged E_ManualThemeChanged;

	#endregion

	#region internal values

	/// <summary>
	/// -1 means the saved index has not been read yet.
	/// </summary>
	private int _currentThemeIndex = -1;

	/// <summary>
	/// This is not const because SetMarginsAndFont lowers it to 1.6 on narrower or editor FullHD
	/// screens.
	/// </summary>
	private float _maxFontMultiplier = 1.8f;
	private const float _minFontMultiplier = 0.4f;
	private const float _fontChangeDelta = 0.1f;

	[SerializeField, ReadOnly] private float _currentFontMultiplierRef = -1;
	private bool _fontMultiplierLoaded = false;


	#endregion

	#region public access

	public TextMeshProUGUI HeaderStyle { get { return _headerStyleDefiner; } }
	public TextMeshProUGUI ParagraphStyle { get { return _paragraphStyleDefiner; } }
	public TextMeshProUGUI LabelStyle { get { return _labelStyleDefiner; } }

	public string MainTextButtonPrefix { get { return _mainTextButtonPrefix; } }
	public string ModuleTipPrefix { get { return _moduleTipPrefix; } }

	public ManualThemeColors CurrentTheme {
		get {
			if (_currentThemeIndex == -1) {
				_currentThemeIndex = PersistentData.GetInt("manualTheme", 0);
			}
			// A saved index past the end wraps to 0; for example, 4 with three themes gives theme
			// 0.
			if (_currentThemeIndex >= _themes.Length) {
				_currentThemeIndex = 0;
			}

			return _themes[_currentThemeIndex];
		}
	}

	public float CurrentFontMultiplier {
		get {
			if (!_fontMultiplierLoaded) {

				_currentFontMultiplierRef = PersistentData.GetFloat(SaveKeys.EXPERT_MANUAL_FONT_SIZE, -1);

				// A negative stored value means nothing was saved, so the default is 1 on
				// touch-only platforms and 0.8 elsewhere.
				if (_currentFontMultiplierRef < 0) {
					_currentFontMultiplierRef = Platform.IsTouchOnly ? 1f : 0.8f;
				}

				// The clamp uses whatever cap is current on first read, which depends on whether
				// SetMarginsAndFont has run yet.
				_currentFontMultiplierRef = Mathf.Clamp(_currentFontMultiplierRef, _minFontMultiplier, _maxFontMultiplier);

				_fontMultiplierLoaded = true;
			}

			return _currentFontMultiplierRef;
		}

		set {
			value = Mathf.Clamp(value, _minFontMultiplier, _maxFontMultiplier);

			// Changes under 0.01 are ignored, so a press at a limit raises no event and saves
			// nothing: at 1.8, adding 0.1 clamps back to 1.8.
			if (Math.Abs(_currentFontMultiplierRef - value) > 0.01f) {
				_currentFontMultiplierRef = value;

				if (E_FontMultiplierChanged != null) {
					// Listeners get the new value before it is saved and before the scroller
					// re-measures the content.
					E_FontMultiplierChanged(_currentFontMultiplierRef);
				}

				PersistentData.SetFloat(SaveKeys.EXPERT_MANUAL_FONT_SIZE, _currentFontMultiplierRef);

				_scroller.RecalculateContentSizes(false);
			}
		}
	}

	#endregion

	#region mono

	void Start () {
		// The style definer texts are hidden here but are still read through HeaderStyle,
		// ParagraphStyle and LabelStyle.
		_styleDefinersGO.SetActive(false);

		_themeNameLabel.text = CurrentTheme.ThemeNameTerm;

		_nextThemeButton.E_ActionTriggered += OnNextTheme;
		_fontSizeDownButton.E_ActionTriggered += OnFontSizeChanged;
		_fontSizeUpButton.E_ActionTriggered += OnFontSizeChanged;

		SetBackgroundColors();

		if (Platform.IsEditor) {
			// Only the editor follows later resolution changes; elsewhere margins and the font cap
			// are set once.
			ScreenResolutonChecker.Instance.E_ResolutionChanged += SetMarginsAndFont;
		}
		SetMarginsAndFont(ScreenResolutonChecker.Instance.CurrentResolution);

	}

	private void SetMarginsAndFont(CameraResolution resolution) {
		if(!Platform.IsTouchOnly && resolution.ScreenType != ScreenType.FullHD) {
			_contentBox.offsetMin = new Vector2(240, 0);
			_contentBox.offsetMax = new Vector2(-240, 0);
		} else {
			_contentBox.offsetMin = new Vector2(62, 0);
			_contentBox.offsetMax = new Vector2(-62, 0);
		}


		// Screens narrower than 1900 pixels cap the font at 1.6, and wider ones at 1.8.
		if (resolution.PixelWidth < 1900) {
			_maxFontMultiplier = 1.6f;
		} else {
			_maxFontMultiplier = 1.8f;
		}

		// An editor FullHD resolution overrides both earlier choices, using the narrow margins and
		// the 1.6 cap.
		if (Platform.IsEditor && resolution.ScreenType == ScreenType.FullHD) {
			_contentBox.offsetMin = new Vector2(62, 0);
			_contentBox.offsetMax = new Vector2(-62, 0);
			_maxFontMultiplier = 1.6f;
		}
	}

	private void OnFontSizeChanged(S2D_Clickable clicked) {
		// Both font buttons share this handler, and the sender tells them apart.
		if(clicked == _fontSizeDownButton) {
			CurrentFontMultiplier -= _fontChangeDelta;
		} else if(clicked == _fontSizeUpButton) {
			CurrentFontMultiplier += _fontChangeDelta;
		}
	}

	public void FontSizeUp() {
		CurrentFontMultiplier += _fontChangeDelta;
	}

	public void FontSizeDown() {
		CurrentFontMultiplier -= _fontChangeDelta;
	}


	private void OnNextTheme(S2D_Clickable clicked) {
		// With three themes, index 2 wraps to 0.
		_currentThemeIndex++;
		if (_currentThemeIndex >= _themes.Length) {
			_currentThemeIndex = 0;
		}

		PersistentData.SetInt("manualTheme", _currentThemeIndex);

		_themeNameLabel.text = CurrentTheme.ThemeNameTerm;
		if (E_ManualThemeChanged != null) {
			E_ManualThemeChanged(CurrentTheme);
		}

		SetBackgroundColors();
	}

	#endregion

	private void SetBackgroundColors() {
		_camera.backgroundColor = CurrentTheme.BackgroundColor;
		_topGradient.color = CurrentTheme.BackgroundColor;
		_bottomGradient.color = CurrentTheme.BackgroundColor;
	}

}

[Serializable]
public class ManualThemeColors {
	public LocalizedString ThemeNameTerm;
	[SerializeField] private Color _backgroundColor;
	[SerializeField] private Color _headerColor;
	[SerializeField] private Color _mainColor;

	public Color BackgroundColor { get { return _backgroundColor; } }
	public Color HeaderColor { get { return _headerColor; } }
	public Color MainColor { get { return _mainColor; } }
}
