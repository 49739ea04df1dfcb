/*
 * Keeps its GameObject hidden during focus-based navigation and shown otherwise, or the reverse
 * when _workInReverse is set, following every mode change that MenuNavigation reports.
 */
using FenteTor.UI;
using UnityEngine;

/// <summary>
/// Shows or hides the GameObject depending on whether the current navigation mode is focus based
/// </summary>
public class NonFocusableElement : MonoBehaviour
{
  [Tooltip("When true the GameObject will be disabled if navigation mode is NOT focus based")]
  [SerializeField] private bool _workInReverse;


  private void Start() {
    // Applying the current mode first covers a mode set before this object started. The
    // subscription remains after the object is deactivated, so a later mode change can show it
    // again.
    OnNavigationModeChanged(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode);
    SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;
  }

  public void Disable() {
    if(SelfSpawnSingletonGO<MenuNavigation>.I != null) {
      SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged -= OnNavigationModeChanged;
    }
  }

  private void OnNavigationModeChanged(FenteTor.UI.NavigationMode currentmode) {
    if(currentmode == NavigationMode.FocusBased) {
      gameObject.SetActive(_workInReverse);
    } else {
      gameObject.SetActive(_workInReverse == false);
    }
  }

  private void OnDestroy() {
    if(SelfSpawnSingletonGO<MenuNavigation>.I != null) {
      SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged -= OnNavigationModeChanged;
    }
  }
}
