/*
 * Marks a GameObject as a target for FocusNavigationManager. The component registers itself with
 * the manager when it is enabled in play mode or when IsFocusable is set to true, and removes
 * itself when IsFocusable is set to false. The manager calls the three check methods to filter its
 * viable targets, reads FocusPriority when it resets focus, and follows the neighbour fields for
 * directional gestures when UseCustomNeighbours is set.
 */
using System;
using FenteTor.GameInput;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;


namespace FenteTor.UI
{
  /// <summary>
  /// Component to be attached to elements that can be focused by FocusNavigationManager
  /// to enable navigation via gamepad, cursor when not using touch
  /// The component does not assume it is for UI (can be used for 3D elements too)
  /// But it is reliant on FenteTor.UI.SimulateClick functionality and assumes using
  /// FenteTor.UI.S2D_Clickable component on the same GameObject to work well
  /// </summary>
  [RequireComponent(typeof(S2D_Clickable))]
  [ExecuteInEditMode]
  public class FocusableElement : MonoBehaviour
  {
    /// <summary>
    /// The manager compares priorities only when the viable targets hold at least two distinct
    /// values; among equal top values the first one in list order wins.
    /// </summary>
    [Tooltip("If no element is focused the one with highest priority will be set as focused")]
    [SerializeField] private int _focusPriority = 0;
    [SerializeField] private Transform _transform;
    [SerializeField] private bool _customRaycastInputMask;
    [SerializeField] private bool _useCustomNeighbours;
    [HideWhenFalse("_useCustomNeighbours")]
    [SerializeField] private FocusableElement _upNeighbour;
    [HideWhenFalse("_useCustomNeighbours")]
    [SerializeField] private FocusableElement _downNeighbour;
    [HideWhenFalse("_useCustomNeighbours")]
    [SerializeField] private FocusableElement _leftNeighbour;
    [HideWhenFalse("_useCustomNeighbours")]
    [SerializeField] private FocusableElement _rightNeighbour;

    private Camera _camera;
    [SerializeField] private bool _subscribeOnEnable = true;
    [SerializeField][ReadOnly] private bool _isFocusable = true;
    /// <summary>
    /// The value -1 sets every bit, so by default IsRaycastHittable considers colliders on all
    /// layers.
    /// </summary>
    [SerializeField] private LayerMask _raycastInputMask = -1;


    public int FocusPriority {
      get {
        return _focusPriority;
      }
      set {
        _focusPriority = value;
      }
    }

    /// <summary>
    /// Caches the transform on first read when the serialized field is left empty.
    /// </summary>
    public Transform MyTransform {
      get {
        if(_transform == null) {
          _transform = transform;
        }
        return _transform;
      }
    }

    public bool IsFocusable {
      get {
        return _isFocusable;
      }
      // Setting false removes this element from the manager's lists and, if it held focus, makes
      // the manager move focus to the closest remaining viable target. Setting true registers it
      // again, and a second registration adds no duplicate.
      set {
        _isFocusable = value;
        if(value == false) {
          SelfSpawnSingletonGO<FocusNavigationManager>.I.UnsubscribeFocusable(this);
        } else {
          SelfSpawnSingletonGO<FocusNavigationManager>.I.SubscribeFocusable(this);
        }
      }
    }

    public bool UseCustomNeighbours {
      get { return _useCustomNeighbours; }
      set { _useCustomNeighbours = value; }
    }

    public FocusableElement UpNeighbour {
      get { return _upNeighbour; }
      set { _upNeighbour = value; }
    }

    public FocusableElement DownNeighbour {
      get { return _downNeighbour; }
      set { _downNeighbour = value; }
    }

    public FocusableElement LeftNeighbour {
      get { return _leftNeighbour; }
      set { _leftNeighbour = value; }
    }

    public FocusableElement RightNeighbour {
      get { return _rightNeighbour; }
      set { _rightNeighbour = value; }
    }

    /// <summary>
    /// Registers even when _subscribeOnEnable is off.
    /// </summary>
    public void ForceSubscribeFocusable() {
      SelfSpawnSingletonGO<FocusNavigationManager>.I.SubscribeFocusable(this);
    }


    public bool IsEnabledAndFocusable() {
      if(IsFocusable == false) {
        return false;
      }
      if(gameObject.activeInHierarchy == false) {
        return false;
      }

      return true;
    }

    public bool IsInViewPort() {
      if(_camera == null) {
        _camera = FindObjectOfType<S2D_Raycaster>().GetComponent<Camera>();
      }
      // Viewport coordinates run from 0 to 1 on both axes, so an element at (0.5, 1.2) lies above
      // the view and fails the check.
      Vector2 screenPos = _camera.WorldToViewportPoint(transform.position);
      if(screenPos.x >= 0 && screenPos.x <= 1f && screenPos.y >= 0 && screenPos.y <= 1f) {
        return true;
      }
      return false;
    }

    public bool IsRaycastHittable() {
      Vector3 position = MyTransform.position;
      position.z = 10;
      // A zero direction makes the cast test only the colliders at this point. The element counts
      // as hittable only if the returned hit belongs to this GameObject, so anything covering it
      // on the masked layers makes it unreachable.
      RaycastHit2D hit2D = Physics2D.Raycast(position, Vector2.zero, 1f, _raycastInputMask);
      if(hit2D.collider != null && hit2D.collider.gameObject == this.gameObject) {
        return true;
      } else {
        // Without logging, the method skips working out the reason and returns false at once.
        if(SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled == false) {
          return false;
        }
        if(hit2D.collider != null && this.gameObject != null) {
          Debug.Log(string.Format("Raycast to {0} blocked by {1}", this.gameObject.name, hit2D.collider.gameObject.name));
        } else if(this.gameObject != null) {
          Debug.Log(string.Format("Raycast to {0} missed the target at pos: {1}", this.gameObject.name, position));
        }
        return false;
      }
    }


    private void OnEnable() {
      // The component also runs in edit mode, and the isPlaying check keeps OnEnable from
      // registering with the manager outside play mode.
      if(_subscribeOnEnable && Application.isPlaying) {
        SelfSpawnSingletonGO<FocusNavigationManager>.I.SubscribeFocusable(this);
      }
    }
  }
}
