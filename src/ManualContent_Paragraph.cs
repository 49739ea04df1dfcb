/*
 * Styles a TextMeshPro paragraph from the ManualThemes singleton's paragraph style. The colour
 * comes from the current theme, the font size is the style size times the global font multiplier,
 * and alignment, line spacing, paragraph spacing and margin can each be left alone. In play mode
 * Start subscribes to multiplier changes and applies size and style, and OnDestroy removes the
 * subscription. In editor edit mode, OnEnable applies style and theme with the unmultiplied base
 * size as a preview.
 */
using UnityEngine;
using UnityEngine.UI; //Image
using TMPro; //TMP Related

[ExecuteInEditMode]
public class ManualContent_Paragraph : ManualContent
{
    /// <summary>
    /// When left empty, the _targetLabelRef property fills it on first use with the TextMeshProUGUI
    /// on the same object.
    /// </summary>
    [SerializeField] private TextMeshProUGUI _targetLabel;
    /// <summary>
    /// Only decides whether the four ignore flags are shown in the inspector; the code reads those
    /// four flags directly.
    /// </summary>
    [SerializeField] private bool _ignoreSomeStyles;
    [SerializeField, HideWhenFalse("_ignoreSomeStyles")] private bool _ignoreAlignment;
    [SerializeField, HideWhenFalse("_ignoreSomeStyles")] private bool _ignoreLineSpacing;
    [SerializeField, HideWhenFalse("_ignoreSomeStyles")] private bool _ignoreParagraphSpacing;
    [SerializeField, HideWhenFalse("_ignoreSomeStyles")] private bool _ignoreMargin;

    protected TextMeshProUGUI _targetLabelRef
    {
        get
        {
            if (_targetLabel == null)
            {
                _targetLabel = GetComponent<TextMeshProUGUI>();
            }
            return _targetLabel;
        }
    }

    protected override void Start()
    {
        // In edit mode this returns before base.Start as well, so the base setup also runs only in
        // play mode.
        if (!Application.isPlaying) return;
        
        NonSpawnSingletonGO<ManualThemes>.I.E_FontMultiplierChanged += ApplyFontSize;
        ApplyFontSize(NonSpawnSingletonGO<ManualThemes>.I.CurrentFontMultiplier);
        SetStyle();
        base.Start();
    }

    protected override void OnDestroy()
    {
        if (NonSpawnSingletonGO<ManualThemes>.I != null)
        {
            NonSpawnSingletonGO<ManualThemes>.I.E_FontMultiplierChanged -= ApplyFontSize;
        }
        base.OnDestroy();
    }

    protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
    {
        _targetLabelRef.color = themeColorsToApply.MainColor;
    }

    void ApplyFontSize(float fontMultiplier)
    {
        // Example: a multiplier of 1.25 and a style size of 20 give a font size of 25.
        _targetLabelRef.fontSize = fontMultiplier * NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.fontSize;
    }

    
    void OnEnable()
    {
        if (!Platform.IsEditor) return;
        if (Application.isPlaying) return;
        
        SetStyle();

        ApplyFontSize(NonSpawnSingletonGO<ManualThemes>.I.CurrentFontMultiplier);
        ApplyTheme(NonSpawnSingletonGO<ManualThemes>.I.CurrentTheme);
        // Overwrites the multiplied size set just above, so the edit-mode preview uses the plain
        // style size.
        _targetLabelRef.fontSize = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.fontSize;

        // When all four ignore flags are off, the master switch is cleared so the inspector hides
        // them.
        if (!_ignoreAlignment && !_ignoreLineSpacing && !_ignoreParagraphSpacing && !_ignoreMargin)
        {
            _ignoreSomeStyles = false;
        }
    }

    void SetStyle()
    {
        if (!_ignoreAlignment)
        {
            _targetLabelRef.alignment = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.alignment;
        }

        // Character and word spacing have no ignore flag and are always taken from the style.
        _targetLabelRef.characterSpacing = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.characterSpacing;
        _targetLabelRef.wordSpacing = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.wordSpacing;

        if (!_ignoreLineSpacing)
        {
            _targetLabelRef.lineSpacing = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.lineSpacing;
        }

        if (!_ignoreParagraphSpacing)
        {
            _targetLabelRef.paragraphSpacing = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.paragraphSpacing;
        }

        if (!_ignoreMargin)
        {
            _targetLabelRef.margin = NonSpawnSingletonGO<ManualThemes>.I.ParagraphStyle.margin;
        }
    }
}
