/*
 * Tints a UI Image with the theme's main colour whenever the base class applies a theme,
 * optionally keeping the image's own transparency.
 */
using UnityEngine;
using UnityEngine.UI; //Image

public class ManualContent_SimpleImage : ManualContent
{
    [SerializeField] private Image _targetImage;
    [SerializeField] private bool _applyCurrentAlfa;

    private Image _targetImageRef
    {
        get
        {
            if (_targetImage == null)
            {
                _targetImage = GetComponent<Image>();
            }
            return _targetImage;
        }
    }

    protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
    {
        if (_applyCurrentAlfa)
        {
            // Example: an image at alpha 0.5 and a fully opaque theme colour end up with the
            // theme's RGB at alpha 0.5.
            Color tempColor = themeColorsToApply.MainColor;
            tempColor.a = _targetImageRef.color.a;
            _targetImageRef.color = tempColor;
        }
        else
        {
            _targetImageRef.color = themeColorsToApply.MainColor;
        }
    }
}
