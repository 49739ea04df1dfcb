using UnityEngine;

/// <summary>
/// Base for manual elements that follow the theme. It applies the current theme at Start and again
/// on every theme change.
/// </summary>
public abstract class ManualContent : MonoBehaviour
{
  #region Unity Lifecycle
  
  protected virtual void Start()
  {
    // Subclasses that override Start must call base.Start() to get theming.
    NonSpawnSingletonGO<ManualThemes>.I.E_ManualThemeChanged += OnManualThemeChanged;
    ApplyTheme(NonSpawnSingletonGO<ManualThemes>.I.CurrentTheme);
  }
  
  // Subclasses that override OnDestroy must call base.OnDestroy() to stop following the theme.
  protected virtual void OnDestroy()
  {
    if (NonSpawnSingletonGO<ManualThemes>.I != null)
    {
      NonSpawnSingletonGO<ManualThemes>.I.E_ManualThemeChanged -= OnManualThemeChanged;
    }
  }
  
  #endregion
  
  #region Events
  
  private void OnManualThemeChanged(ManualThemeColors currentThemeColors)
  {
    ApplyTheme(currentThemeColors);
  }
  
  #endregion
  
  #region API Methods
  
  // applies the given theme. Override to handle theme colors
  protected abstract void ApplyTheme(ManualThemeColors themeColorsToApply);
  
  #endregion
}
