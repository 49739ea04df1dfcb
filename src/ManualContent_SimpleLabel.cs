/*
 * Styles a TextMeshPro label from the ManualThemes label style. Separate switches control the
 * theme colour, the spacing styles and whether the size follows the global font multiplier. The
 * font size is the global multiplier times a per-label multiplier times the style size. After
 * every resize the label raises E_LabelFontSizeChanged, which the label size controller uses to
 * re-check its cap. Unlike the paragraph, Start has no play-mode guard, so it also runs in edit
 * mode.
 */
using UnityEngine;

using TMPro; //TMP Related

[ExecuteInEditMode]
public class ManualContent_SimpleLabel : ManualContent
{
    public delegate void LabelFontSizeChanged();
    /// <summary>
    /// Raised only from ApplyFontSize, after the new size has been assigned.
    /// </summary>
    public event LabelFontSizeChanged E_LabelFontSizeChanged;

    [SerializeField] private TextMeshProUGUI _targetLabel;

    [Space(10f)]
    [SerializeField] private bool _useThemes = true;
    [SerializeField] private bool _useStyles = true;
    [SerializeField] private bool _useDynamicFontSize = true;

    [Range(0.5f, 2f)]
    [SerializeField] private float _fontSizeMultiplier = 1f;

    /// <summary>
    /// Public so other components, such as the size controller, can read and change the underlying
    /// text component.
    /// </summary>
    public TextMeshProUGUI TargetLabelRef
    {
        get
        {
            if(_targetLabel == null)
            {
                _targetLabel = GetComponent<TextMeshProUGUI>();
            }
            return _targetLabel;
        }
    }

    protected override void Start()
    {
        if (_useDynamicFontSize)
        {
            NonSpawnSingletonGO<ManualThemes>.I.E_FontMultiplierChanged += ApplyFontSize;
            ApplyFontSize(NonSpawnSingletonGO<ManualThemes>.I.CurrentFontMultiplier);
        }
        if (_useStyles)
        {
            SetStyle();
        }
        base.Start();
    }

    protected override void OnDestroy()
    {
        if (NonSpawnSingletonGO<ManualThemes>.I != null)
        {
            // Also runs when _useDynamicFontSize was off and nothing was added; removing a handler
            // that is not there does nothing in C#.
            NonSpawnSingletonGO<ManualThemes>.I.E_FontMultiplierChanged -= ApplyFontSize;
        }
        base.OnDestroy();
    }

    protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
    {
        if (_useThemes)
        {
            TargetLabelRef.color = themeColorsToApply.MainColor;
        }
    }

    void ApplyFontSize(float fontMultiplier)
    {
        // Example: a global multiplier of 1.2, a per-label multiplier of 0.8 and a style size of
        // 30 give 28.8.
        TargetLabelRef.fontSize = fontMultiplier * _fontSizeMultiplier * NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.fontSize;

        if (E_LabelFontSizeChanged != null) E_LabelFontSizeChanged();
    }

    void OnEnable()
    {
        if (!Platform.IsEditor) return;
        if (Application.isPlaying) return;

        if (_useStyles)
        {
            SetStyle();
            // The edit-mode preview uses the plain style size, without either multiplier.
            TargetLabelRef.fontSize = NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.fontSize;
        }
    }

    void SetStyle()
    {
        // SetStyle also sets the colour, subject to _useThemes, so turning _useStyles off skips
        // this colour step too.
        ApplyTheme(NonSpawnSingletonGO<ManualThemes>.I.CurrentTheme);
        TargetLabelRef.characterSpacing = NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.characterSpacing;
        TargetLabelRef.wordSpacing = NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.wordSpacing;
        TargetLabelRef.lineSpacing = NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.lineSpacing;
        TargetLabelRef.paragraphSpacing = NonSpawnSingletonGO<ManualThemes>.I.LabelStyle.paragraphSpacing;
    }
}
