/*
 * Drives one of two mirrored contact plates that the player drags apart vertically, the northern
 * plate upward and the southern plate downward. While a finger holds a plate, LateUpdate makes it
 * follow that finger's y plus the grab offset, clamped between the rest target and ±0.7. Once the
 * plate is released, Update eases it back to its target with SmoothDamp. With a single input
 * source the two plates are linked: the last-touched plate leads and the other copies its negated
 * y. Leaving or regaining the origin flips LockBroken, and the twin's flag decides which plate
 * plays the pair's sound.
 */
using System;
using System.Linq;
using FenteTor.GameInput;
using FenteTor.UI;
using UnityEngine;

public class Type8ContactPlate : MonoBehaviour, IMovementListener
{
    /// <summary>
    /// Serialized, so a value set in the inspector overrides this one.
    /// </summary>
    [SerializeField] private float _movementSpeed = 0.09f;
    public bool IsNorthern;
    /// <summary>
    /// The opposite plate; its CurrentYPosition and LockBroken are read, and it loses leadership
    /// when this plate is touched.
    /// </summary>
    public Type8ContactPlate MyTwin;
    /// <summary>
    /// SmoothDamp time for the return to target; Start raises it to 2 on platforms that are not
    /// touch-only.
    /// </summary>
    public float PosResetTime = 0.4f;
    public AudioClip DisconnectSound;
    public AudioClip ConnectSound;
    public bool IAmLeader = false;
    /// <summary>
    /// Updated every frame so the twin can mirror it and the lock test can read it.
    /// </summary>
    public float CurrentYPosition;
    public GameObject SparkPrefab;

    public bool LockBroken = false;

    private S2D_Raycaster _inputManager;
    private FingerIDPos _myFinger;
    private FingerIDPos _searchedFinger;
    private Vector2 _originalPos;
    private Vector2 _targetPos;
    private Vector2 _offset;
    private Vector2 _currentVelocity;
    private float _myPitch;
    private bool _isTouched;
    /// <summary>
    /// Set when only one input source exists; this makes the non-leading plate mirror its twin.
    /// </summary>
    private bool _isLinked = false;

    private S2D_MovementTriggerer _movementTriggerer = null;
    
    private void Start () {
        _inputManager = GameObject.Find("MainCamera").GetComponent<S2D_Raycaster>();
        // Northern plates sound higher (1 to 1.3) than southern ones (0.6 to 0.9); the pitch stays
        // fixed for the plate's lifetime.
        if (IsNorthern) _myPitch = UnityEngine.Random.Range (1f, 1.3f);
        else if (!IsNorthern) _myPitch = UnityEngine.Random.Range (0.6f, 0.9f);
        // The rest position is the local origin; only x and y are kept because the field is a
        // Vector2.
        _originalPos = new Vector3(0f, 0f, -0.1f);
        CurrentYPosition = _originalPos.y;
        _targetPos = _originalPos;
        if(!Platform.IsTouchOnly) PosResetTime = 2f;
        if(AppModel.Instance.NoOfInputSources () == 1) _isLinked = true;
    }

    private void Update () {
        // No easing while dragged, while following a linked leader, or once within 0.001 of the
        // target.
        if ((!_isLinked || IAmLeader) && !_isTouched && !AtTargetPos ()) {
            transform.localPosition = Vector2.SmoothDamp (transform.localPosition, _targetPos, ref _currentVelocity, PosResetTime, 100f, Time.deltaTime);
        }

        CurrentYPosition = transform.localPosition.y;

        // The first plate of the pair to leave the origin plays the disconnect sound for both; the
        // second finds its twin already broken and stays silent.
        if (!LockBroken && IsLockBroken ()) {
            if (!MyTwin.LockBroken) {
                SoundManager.Instance.PlayRandomizedSfx (DisconnectSound, _myPitch, _myPitch, true, 1f);
                MyTwin.PlayDisconectSound ();
            }
            LockBroken = true;
        } else if (LockBroken && !IsLockBroken ()) {
            if (!MyTwin.LockBroken) {
                SoundManager.Instance.PlayRandomizedSfx (ConnectSound, _myPitch, _myPitch, true, 0.7f);
                MyTwin.PlayLockedSound ();
                SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation (-1f, false);
            }
            // Snaps exactly onto the origin so that drift under 0.01 does not remain.
            transform.localPosition = _originalPos;
            LockBroken = false;
        }
    }

    private void LateUpdate () {
        if (_isTouched) {
            // Looks up the holding finger by ID every frame; if that finger is gone, the plate is
            // released.
            _searchedFinger = _inputManager.FingerPositions.FirstOrDefault (x => x.FingerID == _myFinger.FingerID);
            if (_searchedFinger != null) {
                float yPosition = _searchedFinger.FingerPosition.y + _offset.y;
                // The target is the inner bound, so the plate can't pass its rest position toward
                // the twin. For example, with an isolator at 0.09, a finger at 0.3 and an offset
                // of 0.05 give 0.35, which is inside the northern range of 0.09 to 0.7.
                if (IsNorthern) yPosition = Mathf.Clamp (yPosition, _targetPos.y, 0.7f);
                else if (!IsNorthern) yPosition = Mathf.Clamp (yPosition, -0.7f, _targetPos.y);
                // Moves under 0.003 are ignored to cut jitter.
                if (Mathf.Abs (yPosition - CurrentYPosition) > 0.003f) transform.localPosition = new Vector3 (0f, yPosition, -0.1f);
            }
            else {
                MoveTowardsTargetPos ();
            }
            CurrentYPosition = transform.localPosition.y;
        }

        // The follower takes the leader's y with the opposite sign: a leader at 0.2 puts this
        // plate at -0.2.
        if (_isLinked && !_isTouched && !IAmLeader) {
            transform.localPosition = new Vector3 (0f, -1 * MyTwin.CurrentYPosition, -0.1f);
        }
    }

    /// <summary>
    /// Broken once the plate is 0.01 or more away from its origin.
    /// </summary>
    private bool IsLockBroken () {
        if(Mathf.Abs (CurrentYPosition - _originalPos.y) < 0.01f) return false;
        return true;
    }

    private bool AtTargetPos () {
        if(Mathf.Abs (CurrentYPosition - _targetPos.y) < 0.001f) return true;
        return false;
    }

    private void PlayLockedSound () {
        SoundManager.Instance.PlayRandomizedSfx (ConnectSound, _myPitch, _myPitch, true, 1f);
    }

    private void PlayDisconectSound () {
        SoundManager.Instance.PlayRandomizedSfx (DisconnectSound, _myPitch, _myPitch, true, 1f);
    }

    /// <summary>
    /// Only releases the finger; the actual return is done by Update's SmoothDamp once _isTouched
    /// is false.
    /// </summary>
    private void MoveTowardsTargetPos () {
        _myFinger = null;
        _isTouched = false;
    }

    /// <summary>
    /// Drops the grab, spawns a spark 0.6 beyond the plate on its outward side and blocks pointer
    /// input for 1 second. The position is not changed here; Update eases the plate back
    /// afterwards.
    /// </summary>
    public void ForceResetToOriginalPos () {
        _myFinger = null;
        _isTouched = false;
        Vector2 sparkPos = Vector2.zero;

        if (IsNorthern) sparkPos = new Vector2 (transform.position.x, transform.position.y + 0.6f);
        else if (!IsNorthern) sparkPos = new Vector2 (transform.position.x, transform.position.y - 0.6f);
        Instantiate (SparkPrefab, sparkPos, Quaternion.identity);
        SelfSpawnSingletonGO<VirtualPointer>.I.DisableInputFor (1f, false);
    }

    /// <summary>
    /// Rests the northern plate contactPointY above the origin and the southern plate the same
    /// amount below it, so 0.09 leaves the pair 0.18 apart.
    /// </summary>
    public void InsertIsolator (float contactPointY) {
        if (IsNorthern) _targetPos = new Vector3 (0f, contactPointY, -0.1f);
        else _targetPos = new Vector3 (0f, -contactPointY, -0.1f) ;
    }

    public void RemoveIsolator () {
        _targetPos = _originalPos;
    }

    private void OnTouchDown (Vector2 hitPoint) {
        // Finds the finger whose position equals the hit point; the stored offset keeps the plate
        // from jumping to the finger.
        _myFinger = _inputManager.FingerPositions.Find (x => x.FingerPosition == hitPoint);
        _offset = (Vector2)transform.localPosition - hitPoint;
        _isTouched = true;
        // Taking the lead here makes the twin the follower when the plates are linked.
        IAmLeader = true;
        MyTwin.IAmLeader = false;
        if (_movementTriggerer == null) _movementTriggerer = GetComponent<S2D_MovementTriggerer>();
        // Re-enables the triggerer under the same key that OnTouchUp and OnTouchExit disable, and
        // turns navigation gestures off while the plate is held.
        _movementTriggerer.ReEnable("moduleNotActive", false);
        SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = true;
    }

    private void OnTouchExit () {
        // Same release path as OnTouchUp, so sliding off the plate behaves like lifting the
        // finger.
        MoveTowardsTargetPos ();
        if (_movementTriggerer == null) _movementTriggerer = GetComponent<S2D_MovementTriggerer>();
        _movementTriggerer.Disable("moduleNotActive");
        SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = false;
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(-1f, false);
    }

    private void OnTouchUp () {
        MoveTowardsTargetPos ();
        if (_movementTriggerer == null) _movementTriggerer = GetComponent<S2D_MovementTriggerer>();
        _movementTriggerer.Disable("moduleNotActive");
        SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = false;
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(-1f, false);
    }

    /// <summary>
    /// Controller drag runs only while touched, in focus based nav mode, and only away from the twin.
    /// It moves the pointer by movement.y × 0.09 × deltaTime.
    /// </summary>
    public void OnMovement (Vector2 movement, S2D_MovementTriggerer triggerer) {
        if (!_isTouched) return;
        if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased) return;
        if (IsNorthern && movement.y < 0) return;
        if (!IsNorthern && movement.y > 0) return;

        // Only the pointer's y changes; the plate itself is not moved here.
        Vector2 newPos = new Vector2 (SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition.x, SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition.y + (movement.y * _movementSpeed * Time.deltaTime));
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveTo (newPos);
        NonSpawnSingletonGO<FocusPointer>.I.MoveFocusPointer (newPos, true);
    }
}
