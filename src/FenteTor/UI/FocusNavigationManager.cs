using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenteTor.GameInput;
using UnityEngine;

namespace FenteTor.UI
{
  public enum NoFocusBehaviour
  {
    PreferCurrentCursorPosition,
    PreferClosessToScreenCentre
  }

  /// <summary>
  /// Class handling focusing of FocusableElement components to
  /// provide easy navigation through UI, buildings, etc via keyboard/gamepad
  /// </summary>
  public class FocusNavigationManager : SelfSpawnSingletonGO<FocusNavigationManager>, IRepeatedMovementListener
  {
    /// <summary>
    /// Whether the focus can stay on screen elements that are outside camera's viewport.
    /// The first is a result of setting the current pointer to offscreen position.
    /// This absent currentFocus should be always non focusable, so clicking works
    /// but should not trigger any focus presses (scaling etc)
    /// </summary>
    public static bool AllowToFocusOffScreenElements { get; set; }

    /// <summary> Whether to allow focusing non reachable even by a raycast element (i.e. hidden behind another element) </summary>
    public static bool AllowToFocusNonRaycastHittables { get; set; }

    /// <summary> What should happen when unsubscribing current focus while non focusable is set </summary>
    public static NoFocusBehaviour CurrentNoFocusBehaviour { get; set; }

    /// <summary>
    /// When true, repeated stick or key movement no longer moves the focus.
    /// </summary>
    public bool GesturesDisabled { get; set; }

    [SerializeField][ReadOnly] private FocusableElement _currentFocus;
    [SerializeField][ReadOnly] private int _viableFocusablesCount;
    [SerializeField][ReadOnly] private List<FocusableElement> _allFocusableElements = new List<FocusableElement>();
    [SerializeField][ReadOnly] private List<FocusableElement> _viableFocusTargets = new List<FocusableElement>();
    private Coroutine _keepFocusWhenMovingCoroutine;
    /// <summary>
    /// Cone widths in degrees, tried in order. Each cone is centred on the input direction, so 50
    /// means within 25 degrees either side.
    /// </summary>
    private readonly float[] _defaultConeAngles  = new[]{ 50f, 90, 130f};
    /// <summary> Array configuring angular limits of areas in which next focusable is sought first </summary>
    private float[] _currentUsedAngles;

    private IEnumerator _bounceCoroutine;

    protected override void Init() {
      if(_wasInitialized) { return; }

      // A triggerer already on the object keeps its own settings. The values below apply only when
      // one is added here.
      S2D_RepeatedMovementTriggerer triggerer = GetComponent<S2D_RepeatedMovementTriggerer>();
      if(triggerer == null) {
        triggerer = gameObject.AddComponent<S2D_RepeatedMovementTriggerer>();
        triggerer.ControlledByPlayer = PlayerNo.One;
        triggerer.UseRightStick = false;
        triggerer.UseCustomRepeatInterval = true;
        triggerer.CustomRepeatInterval = 0.33f;
      }
      // Focus is rebuilt whenever the mode switches to focus based, and pointer-driving coroutines
      // stop when it leaves.
      SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;
      _isDontDestroyOnLoad = true;
      base.Init();
    }

    #region FocusNavigationManager
    private void OnNavigationModeChanged(NavigationMode currentmode) {
      if(currentmode == NavigationMode.FocusBased) {
        ResetFocusSituation(-1f);
      } else {
        if(_keepFocusWhenMovingCoroutine != null) {
          StopCoroutine(_keepFocusWhenMovingCoroutine);
        }
        if(_bounceCoroutine != null) {
          StopCoroutine(_bounceCoroutine);
          _bounceCoroutine = null;
        }
      }
    }

    /// <summary>
    /// Forcefully resets the virtual pointer with deciding the best FocusableElement in scene
    /// to give focus.
    /// </summary>
    /// <param name="delay">
    /// When negative delay is 0 frame. Allows for either immediate or delayed reset focus,
    /// depending on whether the scene it called from is just activated or
    /// during regular flow
    /// </param>
    /// <param name="preferPriority">
    /// When false, the reset is by default choosing closest to cursor position.
    /// Setting this to true means the function will search for element with highest priority from all the viable
    /// elements and set it as focus target, if there are more than 1 viable element found!.
    /// </param>
    public void ResetFocusSituation(float delay = -1f, bool preferPriority = true) {
      if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) {
        Debug.Log("[FocusNavigationManager] Resetting focus situation");
      }
      if(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased) { return; }
      StartCoroutine(CoR_FocusSituationReset(delay, preferPriority));
    }

    /// <summary>
    /// At least two end-of-frame waits run before filtering, so newly enabled elements are active
    /// and positioned when the viewport and raycast checks run.
    /// </summary>
    private IEnumerator CoR_FocusSituationReset(float delay, bool preferPriority) {
      if(delay > 0) {
        yield return new WaitForSecondsRealtime(delay);
      } else {
        yield return new WaitForEndOfFrame();
      }

      yield return new WaitForEndOfFrame();
      FilterReachableFocusables();
      // With no viable targets the previous focus is left as it was.
      if(_viableFocusTargets.Count > 0) {
        ResetFocusTarget(preferPriority);
      }
    }

    /// <summary>
    /// Most resiliant refocus possibility. When the current focus was messed up by for example sliding down with the ScrollRect
    /// it's not enough to just set virtual pointer position at focus, since the elements itself are no longer
    /// where they where in desctop, and interaction would stop working.
    /// This function sends the pointer offscreen and keeps it there until it's forcefully returned to correct place, to
    /// "bounce it off of the sides of the screen"
    /// </summary>
    public void RefocusOnCurrent() {
      if(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased) { return; }
      if(_currentFocus != null) {
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
        StartCoroutine(CoR_RefocusOnCurrent());
      }
    }

    /// <summary>
    /// The pointer moves back one frame after going off screen, so the click system sees a fresh
    /// enter on the element.
    /// </summary>
    private IEnumerator CoR_RefocusOnCurrent() {
      yield return new WaitForEndOfFrame();
      SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo(_currentFocus.MyTransform.position);
    }

    public void KeepFocusOnCurrent() {
      if(_keepFocusWhenMovingCoroutine != null) {
        StopCoroutine(_keepFocusWhenMovingCoroutine);
      }
      if(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased) { return; }
      if(_currentFocus != null) {
        _keepFocusWhenMovingCoroutine = StartCoroutine(CoR_KeepFocusedWhenMoving(_currentFocus));
      }
    }

    /// <summary>
    /// Follows the element every frame while it moves, for example inside a scroll view. The loop
    /// ends when the element is destroyed or the mode leaves focus based.
    /// </summary>
    private IEnumerator CoR_KeepFocusedWhenMoving(FocusableElement toStickTo) {
      while(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.FocusBased) {
        if(toStickTo != null) {
          SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo(toStickTo.MyTransform.position);
        } else {
          _keepFocusWhenMovingCoroutine = null;
          yield break;
        }
        yield return null;
      }
      _keepFocusWhenMovingCoroutine = null;
    }

    /// <summary>
    /// With preferPriority, highest priority is used only when priorities differ. If every viable
    /// element shares one value, the closest element is chosen instead.
    /// </summary>
    private void ResetFocusTarget(bool preferPriority) {
      FocusableElement target = null;
      if(preferPriority) {
        int prioritiesCount = _viableFocusTargets.Select(f => f.FocusPriority).Distinct().Count();
        if(prioritiesCount > 1) {
          target = SelectHighestPriorytyFocusable();
        }
        if(target == null) {
          target = SelectClosestFocusable();
        }
      } else {
        target = SelectClosestFocusable();
      }

      if(target != null) {
        _currentFocus = target;
        if(_bounceCoroutine != null) {
          StopCoroutine(_bounceCoroutine);
          _bounceCoroutine = null;
        }
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo(_currentFocus.MyTransform.position);
      }
    }

    private FocusableElement SelectHighestPriorytyFocusable() {
      if(_viableFocusTargets == null || _viableFocusTargets.Count == 0) {
        return null;
      }

      FocusableElement bestTarget = _viableFocusTargets[0];
      int maxPrio = bestTarget.FocusPriority;
      foreach(FocusableElement element in _viableFocusTargets) {
        if(element.FocusPriority > maxPrio) {
          bestTarget = element;
          maxPrio = element.FocusPriority;
        }
      }
      return bestTarget;
    }

    /// <summary>
    /// Distance is measured from the pointer when PreferCurrentCursorPosition is set; otherwise it
    /// is measured from the world origin. Ties keep the earlier element.
    /// </summary>
    private FocusableElement SelectClosestFocusable() {
      if(_viableFocusTargets == null || _viableFocusTargets.Count == 0) {
        return null;
      }

      FocusableElement bestTarget = _viableFocusTargets[0];
      Vector3 position = Vector3.zero;
      if(CurrentNoFocusBehaviour == NoFocusBehaviour.PreferCurrentCursorPosition) {
        position = SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition;
      }
      float magnitudeSqr = (bestTarget.MyTransform.position - position).sqrMagnitude;
      foreach(FocusableElement element in _viableFocusTargets) {
        float distance = (element.MyTransform.position - position).sqrMagnitude;
        if(distance < magnitudeSqr) {
          magnitudeSqr = distance;
          bestTarget = element;
        }
      }

      return bestTarget;
    }

    /// <summary>
    /// Duplicates are ignored. The count shown here is the total registered, whereas Unsubscribe
    /// and Filter set it to the viable count.
    /// </summary>
    public void SubscribeFocusable(FocusableElement toSubsribe) {
      if(_allFocusableElements.Contains(toSubsribe) == false) {
        _allFocusableElements.Add(toSubsribe);
      }
      _viableFocusablesCount = _allFocusableElements.Count;
    }

    /// <summary>
    /// Unsubscribing a FocusableElement will trigger reset of focus location.
    /// WARNING!
    /// When using prefabs to build UI menus the objects on first spawn are usually disabled during awake and enabled later
    /// unsubscribing will trigger even disabled elements
    /// </summary>
    /// <param name="toUnsubscribe"></param>
    public void UnsubscribeFocusable(FocusableElement toUnsubscribe) {
      if(_allFocusableElements.Contains(toUnsubscribe)) {
        _allFocusableElements.Remove(toUnsubscribe);
      }
      if(_viableFocusTargets.Contains(toUnsubscribe)) {
        _viableFocusTargets.Remove(toUnsubscribe);
      }

      // Focus is reassigned only for the two listed behaviours. The choice is always closest
      // rather than by priority.
      if(_currentFocus == toUnsubscribe) {
        if(CurrentNoFocusBehaviour == NoFocusBehaviour.PreferCurrentCursorPosition ||
           CurrentNoFocusBehaviour == NoFocusBehaviour.PreferClosessToScreenCentre) {
          ResetFocusTarget(false);
        }
      }
      _viableFocusablesCount = _viableFocusTargets.Count;
    }

    /// <summary>
    /// When setting AllowToFocusOffScreenElements the function will not add any elements that are
    /// fully off screen. However when allowing focus on them, all those that were not viewable
    /// are moved to ViableFocusTargets
    /// </summary>
    private void FilterReachableFocusables() {
      _viableFocusTargets.Clear();
      // Destroyed Unity objects compare equal to null, so they are pruned from the master list
      // first.
      for(int i = _allFocusableElements.Count - 1; i >= 0; i--) {
        if(_allFocusableElements[i] == null) {
          _allFocusableElements.RemoveAt(i);
        }
      }
      _viableFocusTargets.AddRange(_allFocusableElements);
      // Checks run from cheapest to most expensive, and only the first failing check removes an
      // element. Iterating backwards keeps RemoveAt indices valid.
      for(int i = _viableFocusTargets.Count - 1; i >= 0; i--) {
        if(_viableFocusTargets[i] == null) {
          _viableFocusTargets.RemoveAt(i);
        } else if(_viableFocusTargets[i].IsEnabledAndFocusable() == false) { // dont add disabled elements
          if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) {
            Debug.Log(_viableFocusTargets[i].gameObject.name + " is not enabled or not focusable. Removing...");
          }
          _viableFocusTargets.RemoveAt(i);
        } else if(AllowToFocusOffScreenElements == false && _viableFocusTargets[i].IsInViewPort() == false) {
          if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) {
            Debug.Log(_viableFocusTargets[i].gameObject.name + " is not in camera viewport. Removing...");
          }
          _viableFocusTargets.RemoveAt(i);
        } else if(AllowToFocusNonRaycastHittables == false && _viableFocusTargets[i].IsRaycastHittable() == false) {
          if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) {
            Debug.Log(_viableFocusTargets[i].gameObject.name + " is not raycast hittable. Removing...");
          }
          _viableFocusTargets.RemoveAt(i);
        }
      }
      _viableFocusablesCount = _viableFocusTargets.Count;
      if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled && _viableFocusTargets.Count < _allFocusableElements.Count) {
        Debug.Log("[FocusNavigationManager] Removed focusables count: " + (_allFocusableElements.Count - _viableFocusTargets.Count) + " | LeftCount: " + _viableFocusTargets.Count);
      }
    }
    #endregion

    #region IRepeatedMovementListener
    /// <summary> When the repeat movement is active, the focus will move again in direction </summary>
    public void OnRepeatedMovement(Vector2 repeatedMovement, S2D_RepeatedMovementTriggerer triggerer) {
      if(GesturesDisabled) { return; }
      if(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased) { return; }
      TriggerGesture(repeatedMovement);
    }

    /// <summary>
    /// With no target in any cone, the pointer bounces off screen and back instead of staying
    /// still.
    /// </summary>
    private void TriggerGesture(Vector2 gestureDirection) {
      FocusableElement target = BestTargetForGesture(gestureDirection);

      if(_keepFocusWhenMovingCoroutine != null) {
        StopCoroutine(_keepFocusWhenMovingCoroutine);
      }

      if(target != null) {
        if(_bounceCoroutine != null) {
          StopCoroutine(_bounceCoroutine);
          _bounceCoroutine = null;
        }
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo(target.MyTransform.position);
        if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) {
          Debug.Log("Moving focus to: " + target.gameObject.name);
        }
        _currentFocus = target;
      } else if(_bounceCoroutine == null) {
        // A bounce already under way brings the pointer back itself.
        _bounceCoroutine = CoR_BounceFocus();
        StartCoroutine(_bounceCoroutine);
      }
    }

    /// <summary>
    /// Setting custom angles array allows for multiple iterations determining the loosening of the cone
    /// angle constraints in which the next focusable is looked for. By default (0) the constraint is set to 50 degrees.
    /// If none was found the algorithm looks for angle of 130 (full cross direction centered on the cursor)
    /// If none was found next angle in order of appearance in the array is taken.
    /// </summary>
    public void SetCustomGestureAngles(float[] angles) {
      // Rejected input leaves the previous angles in place.
      if(angles == null || angles.Length == 0) {
        Debug.LogException(new System.Exception("Custom angles cannot be a null or empty array"));
        return;
      }
      _currentUsedAngles = angles;
    }

    public void SetGestureAnglesDefault() {
      _currentUsedAngles = _defaultConeAngles;
    }

    private FocusableElement BestTargetForGesture(Vector2 gestureDirection) {
      if(_viableFocusTargets.Count == 0) { return null; }
      if(_currentUsedAngles == null || _currentUsedAngles.Length == 0) {
        SetGestureAnglesDefault();
      }
      List<FocusableElement> possibleElements = new List<FocusableElement>();

      // Without a current focus, the search starts from the virtual pointer position.
      Vector3 staringPoint = _currentFocus == null ? SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition : _currentFocus.MyTransform.position;
      // A custom neighbour is used only when it is viable. Otherwise the cone search below runs as
      // a fallback.
      if(_currentFocus != null && _currentFocus.UseCustomNeighbours) {
        InputHeading direction = gestureDirection.ToHeading();
        if(direction == InputHeading.Up && _currentFocus.UpNeighbour != null && _currentFocus.UpNeighbour.IsEnabledAndFocusable()) {
          if(_viableFocusTargets.Contains(_currentFocus.UpNeighbour)) {
            return _currentFocus.UpNeighbour;
          }
        } else if(direction == InputHeading.Down && _currentFocus.DownNeighbour != null && _currentFocus.DownNeighbour.IsEnabledAndFocusable()) {
          if(_viableFocusTargets.Contains(_currentFocus.DownNeighbour)) {
            return _currentFocus.DownNeighbour;
          }
        } else if(direction == InputHeading.Left && _currentFocus.LeftNeighbour != null && _currentFocus.LeftNeighbour.IsEnabledAndFocusable()) {
          if(_viableFocusTargets.Contains(_currentFocus.LeftNeighbour)) {
            return _currentFocus.LeftNeighbour;
          }
        } else if(direction == InputHeading.Right && _currentFocus.RightNeighbour != null && _currentFocus.RightNeighbour.IsEnabledAndFocusable()) {
          if(_viableFocusTargets.Contains(_currentFocus.RightNeighbour)) {
            return _currentFocus.RightNeighbour;
          }
        }
      }

      // Cones widen only while nothing is found. All elements in the first non-empty cone are
      // gathered, and the nearest one is taken later.
      for(int i = 0; i < _currentUsedAngles.Length; i++) {
        foreach(FocusableElement element in _viableFocusTargets) {
          // The current focus lies at the starting point, so it is no target for a gesture.
          if(element == null || element == _currentFocus) { continue; }
          // Vector2.Angle ignores z and always returns 0 to 180 degrees. An element at exactly the
          // starting point gives a zero vector, and its angle is 0.
          float angle = Vector2.Angle(element.MyTransform.position - staringPoint, gestureDirection);
          if(angle <= _currentUsedAngles[i] / 2f) {
            possibleElements.Add(element);
          }
        }
        if(possibleElements.Count > 0) {
          break;
        }
      }
      if(possibleElements.Count == 0) {
        return null;
      }
      if(possibleElements.Count == 1) {
        return possibleElements[0];
      }

      // Only elements with squared distance under 50000 can replace the first candidate. If every
      // candidate is farther, the first one found is returned.
      float minMagnitude = 50000f;
      FocusableElement bestTarget = possibleElements[0];
      foreach(FocusableElement target in possibleElements) {
        float magnitude = (target.MyTransform.position - staringPoint).sqrMagnitude;
        if(magnitude < minMagnitude) {
          bestTarget = target;
          minMagnitude = magnitude;
        }
      }
      return bestTarget;
    }

    /// <summary>
    /// The position is captured before moving off screen, so the pointer returns to the same spot
    /// after 0.3 s of real time.
    /// </summary>
    private IEnumerator CoR_BounceFocus() {
      // move out
      Vector2 currentPos = SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition;
      SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
      yield return new WaitForSecondsRealtime(0.3f);
      SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo(currentPos);
      _bounceCoroutine = null;
    }

    #endregion
  }
}
