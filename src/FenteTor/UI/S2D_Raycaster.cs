/*
 * Turns pointer and touch input into SendMessage calls on whatever 2D collider lies under each
 * point. In each play-mode frame, Update picks multi-touch or single-pointer handling by platform
 * and navigation mode; both cast a zero-length ray that works as a point test against
 * _raycastInputMask. touchList holds the objects touched this frame and touchListOld those of the
 * previous one, and comparing them yields OnTouchDown, OnTouchUp, OnTouchEntered, OnTouchStay and
 * OnTouchExit. The single-pointer path also tracks hovering to send OnHighlightStart and
 * OnHighlightEnd.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenteTor.UI
{
    [ExecuteInEditMode]
    public class S2D_Raycaster : MonoBehaviour
    {
        #region Variables

        [SerializeField] private LayerMask _raycastInputMask = -1; // Everything on default
        /// <summary>
        /// When false, nothing is sent until StartRaycasting is called.
        /// </summary>
        [SerializeField] private bool raycastOnSceneStart = true;
        [SerializeField] private bool _customRaycastInputMask;

        private Camera _cam;

        /// <summary>
        /// Objects hit this frame; an object under two fingers appears twice.
        /// </summary>
        List<GameObject> touchList = new List<GameObject>();
        List<GameObject> touchListOld = new List<GameObject>();

        /// <summary>
        /// Object under the pointer now and in the previous frame, used for highlight changes on
        /// the single-pointer path.
        /// </summary>
        private GameObject hoveredGB;
        private GameObject hoveredGBOld;
        [Tooltip("Should OnHighlightStart and OnHighlightEnd be sent on touch platforms. Works only in Editor")]
        [SerializeField] private bool _simulateHighlightingOnTouchPlatforms;


        [SerializeField, ReadOnly]
        bool _isRaycasting;

        /// <summary>
        /// Cached by Current; found with FindObjectOfType on first access or after the cached
        /// object is destroyed.
        /// </summary>
        static S2D_Raycaster _current;

        RaycastHit2D _hit;
        GameObject _recipient;

        #endregion





        #region Properties

        /// <summary>
        /// Rebuilt each frame: one entry per touch, or one with ID 0 while submit is pressed, held
        /// or released on the single-pointer path; empty when raycasting is off.
        /// </summary>
        public List<FingerIDPos> FingerPositions { get; private set; }
        
        public Camera UsedCamera
        {
            get
            {
                if (_cam == null)
                {
                    // The camera on this same object converts screen positions to world space.
                    _cam = GetComponent<Camera>();
                }

                return _cam;
            }
        }

        public static S2D_Raycaster Current
        {
            get
            {
                if (_current == null)
                {
                    _current = FindObjectOfType<S2D_Raycaster>();
                }
                return _current;
            }
        }

        #endregion




        #region MonoBehaviour Methods

        private void Start()
        {
            FingerPositions = new List<FingerIDPos>();

            if (raycastOnSceneStart)
                _isRaycasting = true;
            else
                _isRaycasting = false;



            // Subscribes only in play mode because the class also runs in edit mode.
            if (Application.isPlaying)
            {
                SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;
            }
        }



        void OnNavigationModeChanged(NavigationMode currentmode)
        {
            // On switching to touch-based navigation, highlight messages are sent again to the
            // last hovered and previously hovered objects.
            if (currentmode == NavigationMode.TouchBased)
            {
                if (hoveredGB != null)
                {
                    hoveredGB.SendMessage("OnHighlightStart", SendMessageOptions.DontRequireReceiver);
                }

                if (hoveredGBOld != null)
                {
                    hoveredGBOld.SendMessage("OnHighlightEnd", SendMessageOptions.DontRequireReceiver);
                }
            }
        }




        private void OnDestroy()
        {
            if (Application.isPlaying == false)
                return;

            if (SelfSpawnSingletonGO<MenuNavigation>.I == null) return;

            SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged -= OnNavigationModeChanged;
        }

        #endregion



        #region Public methods

        public void StartRaycasting(float delay = 0)
        {
            // Even a zero delay turns raycasting on only when the coroutine resumes, not within
            // this call.
            StartCoroutine(StartRaycastingDelayed(delay));
        }

        System.Collections.IEnumerator StartRaycastingDelayed(float delay)
        {
            // Scaled time: while Time.timeScale is 0, a positive delay never ends.
            yield return new WaitForSeconds(delay);

            _isRaycasting = true;
        }

        public void StopRaycasting()
        {
            _isRaycasting = false;
        }

        public bool IsObjectTouched(GameObject objectToCheck)
        {
            if (touchList.Count < 0)
                return false;

            if (touchList.Contains(objectToCheck))
                return true;

            return false;
        }

        #endregion



        #region MonoBehaviour DEVICE Methods

        private void Update()
        {
            if (Application.isPlaying == false)
            {
                return;
            }


            if (FingerPositions.Count > 0 )
            {
                // Cleared even when raycasting is off, so stale positions are not reported after
                // StopRaycasting.
                FingerPositions.Clear();
            }



            if (_isRaycasting == false) return;


            FingerPositions.Clear();



            // A touch-only platform outside the editor uses real touches; the editor always ends
            // up on the single pointer; on Nintendo the navigation mode decides.
            if (Platform.IsTouchOnly && !Platform.IsEditor)
            {
                UpdateMultiTouchState();
            }
            else if (Platform.Current == PlatformType.Nintendo)
            {
                if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.TouchBased && !Platform.IsEditor)
                {
                    UpdateMultiTouchState();
                }
                else
                {
                    UpdateSingleInputState();
                }
            }
            else
            {
                UpdateSingleInputState();
            }
        }




        void UpdateMultiTouchState()
        {

            // With no touches the lists stay as they were, so exit messages for them wait until a
            // frame that has touches.
            if (Input.touchCount <= 0)
                return;


            touchListOld.Clear();
            // Last frame's touches become the comparison set before this frame's are collected.
            touchListOld.AddRange(touchList);
            touchList.Clear();


            for (int i = 0; i < Input.touchCount; i++)
            {
                var touchPos = UsedCamera.ScreenToWorldPoint(Input.GetTouch(i).position);
                // A zero direction makes the cast a point test: it hits a collider that contains
                // the touch position.
                _hit = Physics2D.Raycast(touchPos, Vector2.zero, 1f, _raycastInputMask);


                // Every touch is recorded, whether or not it hit anything.
                FingerPositions.Add(new FingerIDPos(Input.GetTouch(i).fingerId, touchPos));


                //finger over
                if (_hit.collider != null)
                {
                    GameObject recipient = _hit.transform.gameObject;

                    touchList.Add(recipient);

                    // Finger down
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        recipient.SendMessage("OnTouchDown", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    // Finger up
                    if (Input.GetTouch(i).phase == TouchPhase.Ended)
                    {
                        // Removed from both lists first so the exit pass below does not also send
                        // OnTouchExit to an object that just got OnTouchUp.
                        touchList.Remove(recipient);
                        touchListOld.Remove(recipient);
                        recipient.SendMessage("OnTouchUp", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    // Finger moved over
                    if (Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        if (Input.GetTouch(i).phase != TouchPhase.Began && !touchListOld.Contains(recipient))
                        {
                            // Entered fires only for an object the finger was not on last frame,
                            // i.e. it slid onto it. Example: a finger goes down on A (OnTouchDown
                            // to A), moves onto B (OnTouchEntered to B, and OnTouchExit to A from
                            // the exit pass), then lifts over B (OnTouchUp to B).
                            recipient.SendMessage("OnTouchEntered", _hit.point, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // Finger still
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary)
                    {
                        if (Input.GetTouch(i).phase != TouchPhase.Began && !touchListOld.Contains(recipient))
                        {
                            recipient.SendMessage("OnTouchEntered", _hit.point, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    // Finger still or moved
                    if (Input.GetTouch(i).phase == TouchPhase.Stationary || Input.GetTouch(i).phase == TouchPhase.Moved)
                    {
                        // Sent every frame a finger rests or moves over the object.
                        recipient.SendMessage("OnTouchStay", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    // Finger got cancelled
                    if (Input.GetTouch(i).phase == TouchPhase.Canceled)
                    {
                        touchList.Remove(recipient);
                        touchListOld.Remove(recipient);
                        // A cancelled touch ends with an exit instead of an up, so a button resets
                        // without clicking.
                        recipient.SendMessage("OnTouchExit", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }




            //Remove all removed
            foreach (GameObject g in touchListOld)
            {
                // Objects touched last frame but not this frame get OnTouchExit; the null check
                // skips objects destroyed in between, which Unity compares equal to null.
                if (!touchList.Contains(g))
                {
                    if (g != null)
                    {
                        g.SendMessage("OnTouchExit", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        void UpdateSingleInputState()
        {
            // The ray is cast every frame, even with no submit input, because the hover logic
            // below also uses _hit.
            _hit = Physics2D.Raycast(SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition, Vector2.zero, 1f, _raycastInputMask);

            //Submit pressed or held
            if (SelfSpawnSingletonGO<VirtualPointer>.I.SubmitWasPressed || SelfSpawnSingletonGO<VirtualPointer>.I.SubmitIsHeld || SelfSpawnSingletonGO<VirtualPointer>.I.SubmitWasReleased)
            {
                // The touch lists change only on frames with submit input, so moving the pointer
                // alone never sends touch messages.
                touchListOld.Clear();
                touchListOld.AddRange(touchList);
                touchList.Clear();

                
                // The pointer is reported as finger 0.
                FingerPositions.Add(new FingerIDPos(0, SelfSpawnSingletonGO<VirtualPointer>.I.WorldPosition)); //Simulate finger by always using ID 0




                if (_hit.collider != null) //Hit something
                {
                    _recipient = _hit.transform.gameObject;

                    touchList.Add(_recipient);

                    if(SelfSpawnSingletonGO<VirtualPointer>.I.SubmitWasPressed) _recipient.SendMessage("OnTouchDown", _hit.point, SendMessageOptions.DontRequireReceiver);

                    if (SelfSpawnSingletonGO<VirtualPointer>.I.SubmitWasReleased)
                    {
                        // Removed before OnTouchUp for the same reason as on the multi-touch path.
                        touchListOld.Remove(_recipient);
                        touchList.Remove(_recipient);
                        _recipient.SendMessage("OnTouchUp", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    // On the first held frame SubmitWasPressed is also true, so only a press that
                    // started elsewhere and slid onto the object sends OnTouchEntered.
                    if (SelfSpawnSingletonGO<VirtualPointer>.I.SubmitIsHeld && !SelfSpawnSingletonGO<VirtualPointer>.I.SubmitWasPressed && !touchListOld.Contains(_recipient))
                    {
                        _recipient.SendMessage("OnTouchEntered", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }

                    if (SelfSpawnSingletonGO<VirtualPointer>.I.SubmitIsHeld)
                    {
                        _recipient.SendMessage("OnTouchStay", _hit.point, SendMessageOptions.DontRequireReceiver);
                    }
                }

                
                // Anything held on the last submit frame and not under the pointer now gets
                // OnTouchExit, which resets a pressed button dragged off.
                foreach (GameObject g in touchListOld)
                {
                    if (!touchList.Contains(g))
                    {
                        if (g != null)
                        {
                            g.SendMessage("OnTouchExit", _hit.point, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }


            //Highlighting

            //Don't highlight if on touch based platform if not disabled
            if (Platform.IsTouchOnly && _simulateHighlightingOnTouchPlatforms == false) return;


            // Example: the pointer moves from A to B, so hoveredGBOld becomes A and hoveredGB
            // becomes B; B gets OnHighlightStart, then A gets OnHighlightEnd. Staying on B the
            // next frame sends nothing.
            hoveredGBOld = hoveredGB;
            hoveredGB = null;

            if (_hit.collider != null)
            {
                hoveredGB = _hit.transform.gameObject;
            }

            // Sending to the hit GB, our finger has stepped up on
            if (hoveredGB != null && hoveredGB != hoveredGBOld)
            {
                hoveredGB.SendMessage("OnHighlightStart", SendMessageOptions.DontRequireReceiver);
            }

            // Sending to the old GB, our finger has left
            if (hoveredGBOld != null)
            {
                if (hoveredGB == null || hoveredGB != hoveredGBOld)
                {
                    hoveredGBOld.SendMessage("OnHighlightEnd", SendMessageOptions.DontRequireReceiver);
                    // hoveredGBOld stays non-null only when the hover did not change, and
                    // OnNavigationModeChanged reads that value.
                    hoveredGBOld = null;
                }
            }
        }
        #endregion
    }



    

    /// <summary>
    /// Snapshot of one finger or pointer for a frame; the Vector3 position is stored as a Vector2,
    /// dropping z.
    /// </summary>
    public class FingerIDPos
    {
        #region Variables & Properties

        public int FingerID { get; private set; }
        public Vector2 FingerPosition { get; private set; }

        #endregion




        #region Constructor 

        public FingerIDPos(int _fingerID, Vector3 _fingerPosition)
        {
            FingerID = _fingerID;
            FingerPosition = _fingerPosition;
        }

        #endregion
    }
}
