/*
 * Header label that takes its colour from the theme and its size from the header style, scaled by
 * a global and a local multiplier. In play mode Start subscribes to font multiplier changes.
 * OnDestroy removes that subscription before the base class drops its theme subscription. In the
 * editor, OnEnable copies the header style and the theme onto the label without subscribing to
 * either.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ManualContent_Header : ManualContent
{
  #region Variables

  [SerializeField] private TextMeshProUGUI _targetLabel;
  [Range(0.5f, 2f)]
  [SerializeField] private float _fontSizeMultiplier = 1f;

  // might be null in some situations
  private TextMeshProUGUI _targetLabelRef {
    get {
      if (_targetLabel == null) {
        _targetLabel = GetComponent<TextMeshProUGUI>();
      }
      return _targetLabel;
    }
  }
    

  #endregion

  #region Unity Lifecycle
  
  // MonoBehaviour implementation
  protected override void Start()
  {
    // ExecuteInEditMode also runs Start in the editor; returning here skips all subscriptions,
    // including the base theme subscription.
    if (!Application.isPlaying) 
    {
      return;
    }
    
    NonSpawnSingletonGO<ManualThemes>.I.E_FontMultiplierChanged += ApplyFontSize;
    ApplyFontSize(NonSpawnSingletonGO<ManualThemes>.I.CurrentFontMultiplier);
    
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
  #endregion
  
  #region API Methods
  
  // ManualContent implementation
  protected override void ApplyTheme(ManualThemeColors themeColorsToApply)
  {
    _targetLabelRef.color = themeColorsToApply.HeaderColor;
  }
  #endregion

  #region Private helpers

  private void ApplyFontSize(float fontMultiplier)
  {
    // Example: a global multiplier of 1.2, a local multiplier of 1.5 and a style size of 20 give a
    // size of 36.
    _targetLabelRef.fontSize = fontMultiplier * _fontSizeMultiplier * NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.fontSize;
  }

  private void OnEnable()
  {
    // edit mode specific code
    if (!Platform.IsEditor || Application.isPlaying) 
    {
      return;
    }
    
    // apply values via editor code
    ApplyFontSize(NonSpawnSingletonGO<ManualThemes>.I.CurrentFontMultiplier);
    ApplyTheme(NonSpawnSingletonGO<ManualThemes>.I.CurrentTheme);
    
    // apply font style
    _targetLabelRef.fontStyle = NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.fontStyle;
    // This replaces the scaled size set by ApplyFontSize above, so in the editor the label shows
    // the unscaled style size.
    _targetLabelRef.fontSize = NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.fontSize;
    _targetLabelRef.lineSpacing = NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.lineSpacing;
    _targetLabelRef.paragraphSpacing = NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.paragraphSpacing;
    _targetLabelRef.margin = NonSpawnSingletonGO<ManualThemes>.I.HeaderStyle.margin;
  }

  #endregion
}
