/*
 * Tracks which kind of input drives the UI: cursor, focus by gamepad or keys, or touch. Init
 * chooses a starting mode from the platform, and Update switches modes whenever a source other
 * than the current one shows activity. Each switch is announced through E_NavigationModeChanged,
 * which FocusNavigationManager and NonFocusableElement use to move focus or to show and hide
 * objects. Outside the editor, touch-only and stationary console platforms never switch after
 * Init.
 */
using System;
using FenteTor.GameInput;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace FenteTor.UI
{
  public enum NavigationMode
  {
    CursorBased,
    FocusBased,
    TouchBased
  }

  public class MenuNavigation : SelfSpawnSingletonGO<MenuNavigation>
  {
    public delegate void NavigationModeChanged(NavigationMode currentMode);

    /// <summary> The way of navigating through UI menu (i.e. cursor/focus based) </summary>
    public NavigationMode CurrentMode { get { return _currentMode; } }

    /// <summary> The event fires when the first signal of user trying to controll the UI happens from different source then the current </summary>
    public event NavigationModeChanged E_NavigationModeChanged;

    /// <summary> Whether the UI should respond to any input </summary>
    public bool IsDisabled { get; set; }
    public bool LoggingEnabled { get { return _loggingEnabled; } }

    [SerializeField] private bool _loggingEnabled;
    [SerializeField] [ReadOnly] private NavigationMode _currentMode = NavigationMode.CursorBased;

    /// <summary>
    /// This flag is set only in the editor, and it is true unless the editor targets a standalone
    /// platform. When true, a held left mouse button counts as touch in the Nintendo branch, and
    /// touch mode is not reverted at the end of Update.
    /// </summary>
    private bool _simulateClicksAsTouches;
    private Vector3 _previousMousePosition;

    protected override void Init() {
      if(Platform.IsTouchOnly) {
        _currentMode = NavigationMode.TouchBased;
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
      } else if(Platform.IsStandalone) {
        _currentMode = NavigationMode.CursorBased;
        // Recording the mouse position here keeps the first Update from reading an unmoved mouse
        // as movement.
        _previousMousePosition = Input.mousePosition;
      } else {
        _currentMode = NavigationMode.FocusBased;
      }

      if(Platform.IsEditor) {
        if(Platform.IsStandalone) {
          _simulateClicksAsTouches = false;
        } else {
          _simulateClicksAsTouches = true;
        }
      }

      base.Init();
    }

    private void Update() {
      if(Platform.IsTouchOnly && !Platform.IsEditor) { return; }
      if(Platform.IsStationaryConsole && !Platform.IsEditor) { return; }
      // The checks below run one after another in the same frame, so a later check can override an
      // earlier one. With the mode at FocusBased, a frame in which the mouse moves and a stick is
      // also pushed switches to CursorBased and then back to FocusBased, raising the event twice.
      if(Platform.IsStandalone) {
        // This check toggles navigation types
        // once the pointer is moved once via mouse
        // it toggles to cursor type
        // any other input for another mode toggles respective mode
        if(CurrentMode != NavigationMode.CursorBased) {
          if(Input.GetMouseButtonDown(0) || Input.mousePosition != _previousMousePosition || Input.GetMouseButtonDown(1)) {
            _currentMode = NavigationMode.CursorBased;
            if(_loggingEnabled) {
              Debug.Log("[MenuNavigation] Mouse input detected. Mode changed to: " + CurrentMode);
            }
            if(E_NavigationModeChanged != null) {
              E_NavigationModeChanged(CurrentMode);
            }
          }
        }
        // Touch moves the virtual pointer off screen as the mode switches.
        if(CurrentMode != NavigationMode.TouchBased && Input.touchCount > 0) {
          SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
          _currentMode = NavigationMode.TouchBased;
          if(_loggingEnabled) {
            Debug.Log("[MenuNavigation] Touch input detected. Mode changed to: " + CurrentMode);
          }
          if(E_NavigationModeChanged != null) {
            E_NavigationModeChanged(CurrentMode);
          }
        }
        if(CurrentMode != NavigationMode.FocusBased) {
          foreach(Player p in PlayersManager.I.GetAllPlayers()) {
            // Here any player counts if a released gamepad button or a non-zero movement is read.
            // The Nintendo branch below first requires a gamepad device.
            if((p.IsUsingGamePad && p.GamePadDevice != null &&
                p.GamePadDevice.AnyButtonWasReleased) ||
               p.Controller.GetMovement(false) != Vector2.zero) {
              _currentMode = NavigationMode.FocusBased;
              if(_loggingEnabled) {
                Debug.Log("[MenuNavigation] GamePad input detected. Mode changed to: " + CurrentMode);
              }
              if(E_NavigationModeChanged != null) {
                E_NavigationModeChanged(CurrentMode);
              }
            }
          }
        }

        // The mouse position is stored every standalone frame so the next frame can compare
        // against it.
        _previousMousePosition = Input.mousePosition;
      }
      if(Platform.Current == PlatformType.Nintendo) {
        if(CurrentMode != NavigationMode.TouchBased) {
          // && binds tighter than ||, so a real touch switches the mode, while a held left button
          // switches it only when clicks are simulated as touches.
          if(Input.touchCount > 0 || _simulateClicksAsTouches && Input.GetMouseButton(0)) {
            SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
            _currentMode = NavigationMode.TouchBased;
            if(_loggingEnabled) {
              Debug.Log("[MenuNavigation] Touch input detected. Mode changed to: " + CurrentMode);
            }
            if(E_NavigationModeChanged != null) {
              E_NavigationModeChanged(CurrentMode);
            }
          }
        }
        if(CurrentMode != NavigationMode.FocusBased) {
          foreach(Player p in PlayersManager.I.GetAllPlayers()) {
            if(!p.IsUsingGamePad || p.GamePadDevice == null) { continue; }
            if(p.GamePadDevice.AnyButtonWasReleased ||
               p.Controller.GetMovement(false) != Vector2.zero) {
              _currentMode = NavigationMode.FocusBased;
              if(_loggingEnabled) {
                Debug.Log("[MenuNavigation] GamePad input detected. Mode changed to: " + CurrentMode);
              }
              if(E_NavigationModeChanged != null) {
                E_NavigationModeChanged(CurrentMode);
              }
            }
          }
        }
      }
      if(Platform.IsEditor) {
        // In the editor without click simulation, touch mode falls back to CursorBased in the same
        // frame it was entered.
        if(_simulateClicksAsTouches == false && CurrentMode == NavigationMode.TouchBased) {
          _currentMode = NavigationMode.CursorBased;
          if(_loggingEnabled) {
            Debug.Log("[MenuNavigation] Touch does not work in editor. Mode changed to: " + CurrentMode);
          }
          if(E_NavigationModeChanged != null) {
            E_NavigationModeChanged(CurrentMode);
          }
        }
      }
    }
  }
}
