/*
 * Keeps one pointer shared by the UI: a world position plus per-frame submit flags that
 * S2D_Raycaster reads to hit-test and send touch messages. Each Update clears the flags, then
 * fills them in one of two ways. In focus-based navigation they come from every player's Activate
 * button, and the position moves only through MoveTo and MoveOffScreen. In cursor-based mode, or
 * in the editor, they come from mouse button 0 and the position follows the mouse through the
 * raycaster's camera. DisableInputFor suppresses pressed and held input for a set time.
 */
using UnityEngine;
using FenteTor.GameInput;
using System.Collections;

namespace FenteTor.UI
{
    public class VirtualPointer : SelfSpawnSingletonGO<VirtualPointer>
    {
        #region Variables

        /// <summary>
        /// Changes only in Update, MoveTo or MoveOffScreen; z is 0 after MoveTo and comes from
        /// ScreenToWorldPoint in mouse mode.
        /// </summary>
        [SerializeField, ReadOnly] Vector3 _worldPosition;

        Camera _raycastCamera;

        #endregion


        #region Properties

        /// <summary>
        /// Returns the current world position
        /// </summary>
        public Vector3 WorldPosition
        {
            get { return _worldPosition; }
        }

        public bool IsInputDisabled { get; set; }


        /// <summary>
        /// S2D_Raycaster needs to know when any submit presses or down happened, on which frame it happened.
        /// It needs to account for either mouse input, finger touch or any button input.
        /// </summary>
        public bool SubmitWasPressed { get; private set; }
        public bool SubmitIsHeld { get; private set; }
        public bool SubmitWasReleased { get; private set; }


        #endregion


        #region Events

        public delegate void PointerMoved(Vector2 newWorldPos, bool toOffScreen);
        public event PointerMoved E_PointerMoved;

        #endregion




        #region MonoBehaviour Methods

        protected override void Init()
        {
            _isDontDestroyOnLoad = true;

            base.Init();
        }



        #endregion





        #region Public methods

        /// <summary>
        /// Moves pointer to new worldPos
        /// </summary>
        /// <param name="newWorldPos"></param>
        public void MoveTo(Vector2 newWorldPos)
        {
            if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) Debug.Log("[VirtualPointer] Moving to: " + newWorldPos);

            _worldPosition = newWorldPos;

            
            if (E_PointerMoved != null) E_PointerMoved.Invoke(_worldPosition, false);
        }


        /// <summary>
        /// Moves pointer far off screen
        /// </summary>
        public void MoveOffScreen()
        {
            if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) Debug.Log("[VirtualPointer] Moving Off Screen");

            _worldPosition = new Vector2(0, -2000); 

            // Passes true so listeners can tell an off-screen move from MoveTo.
            if (E_PointerMoved != null) E_PointerMoved.Invoke(_worldPosition, true);
        }





        /// <summary>
        /// Placed in Update loop, checking and cashing any inputs
        /// </summary>
        void Update()
        {
            // The flags hold only for the frame they were read in; without this reset a press
            // would repeat every frame.
            SubmitWasPressed = false;
            SubmitIsHeld = false;
            SubmitWasReleased = false;

            


            if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.FocusBased)
            {
                // Any player's Activate sets the flag, so presses from several players on one
                // frame merge into one.
                foreach (var player in PlayersManager.I.GetAllPlayers())
                {
                    if (player.Controller.GetButtonDown(GameButton.Activate)) SubmitWasPressed = true;

                    if (player.Controller.GetButtonHeld(GameButton.Activate)) SubmitIsHeld = true;

                    if (player.Controller.GetButtonUp(GameButton.Activate)) SubmitWasReleased = true;
                }

                
            }
            else if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.CursorBased || Platform.IsEditor)
            {
                // Focus-based mode is checked first, so the editor reaches this branch in every
                // other mode and mouse clicks stand in for touches there.
                if (Input.GetMouseButtonDown(0)) SubmitWasPressed = true;

                if (Input.GetMouseButton(0)) SubmitIsHeld = true;

                if (Input.GetMouseButtonUp(0)) SubmitWasReleased = true;



                // Searched each frame until a raycaster with a camera exists; until then the
                // position keeps its last value.
                if (_raycastCamera == null)
                {
                    S2D_Raycaster foundRaycaster = FindObjectOfType<S2D_Raycaster>();

                    if (foundRaycaster != null) _raycastCamera = foundRaycaster.GetComponent<Camera>();
                }


                // Uses the same camera S2D_Raycaster uses for touches, so mouse and touch
                // positions share one world space.
                if (_raycastCamera != null) _worldPosition = _raycastCamera.ScreenToWorldPoint(Input.mousePosition); 
            }



            if (IsInputDisabled)
            {
                // SubmitWasReleased is not cleared, so a release during the disabled window still
                // reaches S2D_Raycaster and can send OnTouchUp.
                SubmitWasPressed = false;
                SubmitIsHeld = false;
            }
        }


        

        /// <summary>
        /// Disables Submit inputs for time seconds.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="useScaledTime"></param>
        public void DisableInputFor(float time, bool useScaledTime = false)
        {
            if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled) Debug.Log("[VirtualPointer] Disabling input for: " + time);

            // Restarts the window: e.g. DisableInputFor(2) followed 0.5 s later by
            // DisableInputFor(0.5) re-enables input 1 s after the first call, not 2.
            StopAllCoroutines();

            StartCoroutine(CoR_InputDisabler(time, useScaledTime));
        }


        /// <summary>
        /// Disables submit inputs for time seconds.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="useScaledTime"></param>
        IEnumerator CoR_InputDisabler(float time, bool useScaledTime)
        {
            IsInputDisabled = true;

            if (useScaledTime)
            {
                // Scaled-time waits follow Time.timeScale and stall while it is 0; the realtime
                // branch does not.
                yield return new WaitForSeconds(time);
            }
            else
            {
                yield return new WaitForSecondsRealtime(time);
            }

            IsInputDisabled = false;
        }




        #endregion
    }
}
