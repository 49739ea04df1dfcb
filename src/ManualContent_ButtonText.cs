/*
 * Themed button label that can set its localized text once at start and then follows the theme's
 * main colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using FenteTor.UI;
using I2.Loc;

public class ManualContent_ButtonText : ManualContent
{
  #region Variables

  [SerializeField] private TextMeshProUGUI _targetLabel;
  [SerializeField] private S2D_BVB_ColorSwap_TextMeshProUGUI _targetBvb;
  [SerializeField] private LocalizedString _localizationTerm;

  [SerializeField] private bool _addPrefix = true;
  [SerializeField] private bool _translateAtStart = true;

  #endregion

  #region Unity Lifecycle
  
  // MonoBehaviour implementation
  protected override void Start()
  {
    if (_translateAtStart)
    {
      // With _addPrefix, the theme's button prefix goes before the translated term; otherwise only
      // the term's string is shown.
      _targetLabel.text = _addPrefix ? NonSpawnSingletonGO<ManualThemes>.I.MainTextButtonPrefix + (string) _localizationTerm : _localizationTerm.ToString();
    }
    
    // The base Start runs after the text is set; it subscribes to theme changes and applies the
    // current theme colour.
    base.Start();
  }
  #endregion
  
  #region API Methods
  
  // ManualContent implementation
  protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
  {
    _targetBvb.SetNormalColor(themeColorsToApply.MainColor);
    _targetLabel.color = themeColorsToApply.MainColor;
  }
  #endregion
}
