/*
 * Shows one manual language as a flag image, a border and a native name. The three parts are
 * enabled and disabled together, and ApplyFlagAndName sets the name and texture from a language
 * record without changing visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualLanguageFlag : MonoBehaviour
{
    [SerializeField]
    private RawImage _flagRawImage;
    [SerializeField]
    private Image _flagBorder;
    [SerializeField]
    private Text _languageName;

    public void DisableFlag()
    {
        _flagRawImage.enabled = false;
        _flagBorder.enabled = false;
        _languageName.enabled = false;
    }

    public void EnableFlag()
    {
        _flagRawImage.enabled = true;
        _flagBorder.enabled = true;
        _languageName.enabled = true;
    }

    public void ApplyFlagAndName(ManualLangageVO languageData)
    {
        _languageName.text = languageData.LanguageNativeName;
        _flagRawImage.texture = languageData.FlagTex;
    }
}
