/*
 * Keeps a manual button's image in the current theme's main colour.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteTor.UI;

public class ManualContent_ButtonImage : ManualContent
{
  #region Variables

  [SerializeField] private Image _targetImage;
  [SerializeField] private S2D_BVB_ColorSwap_Image _targetBvb;
  [SerializeField] private S2D_Button _myButton;

  /// <summary>
  /// Falls back to a component on this object when none was assigned, and caches the result.
  /// </summary>
  private S2D_BVB_ColorSwap_Image _targetBvbRef {
    get {
      if (_targetBvb == null) {
        _targetBvb = GetComponent<S2D_BVB_ColorSwap_Image>();
      }
      return _targetBvb;
    }
  }
  
  private S2D_Button _myButtonRef {
    get {
      if (_myButton == null) {
        _myButton = GetComponent<S2D_Button>();
      }
      return _myButton;
    }
  }

  #endregion

  #region API Methods
  
  // ManualContent implementation
  protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
  {
    // The colour-swap component always gets the new normal colour, but the image colour is set
    // only for enabled buttons, so a disabled button keeps its current look.
    _targetBvbRef.SetNormalColor(themeColorsToApply.MainColor);
    
    // if not disabled: enforce theme color
    if (!_myButtonRef.IsDisabled)
    {
      _targetImage.color = themeColorsToApply.MainColor;
    }
  }
  #endregion
}
