/*
 * Drives a clickable 2D button's visual state from pointer and touch messages, delays its click
 * action, and shows or hides it through attached behaviours. S2D_Raycaster sends
 * OnHighlightStart/End and OnTouchDown/Entered/Up/Exit by SendMessage. Each handler runs
 * CheckInitialized, then moves CurrentState between Normal, Highlighted, Pressed and Disabled, and
 * each change raises E_VisualStateChanged. OnTouchUp calls TriggerClickAction, which plays the
 * sound, puts the visual behaviours in their triggered state and starts CoR_ActionDelay; the
 * inherited action event fires only after that delay. Show and Hide remove or add the "isHidden"
 * disable reason.
 */
using System.Collections;
using UnityEngine;


namespace FenteTor.UI
{
    public enum S2D_ButtonVisualState
    {
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }

    public class S2D_Button : S2D_Clickable
    {

        #region Variables


        /// <summary>
        /// Shown read-only in the Inspector; written only through CurrentState so listeners hear
        /// each change.
        /// </summary>
        [SerializeField, ReadOnly] S2D_ButtonVisualState _currentState;


        [Header("Base Button Setup")]
        [SerializeField] bool _allowHighlightingWhenDisabled;
        /// <summary>
        /// When true, a disabled button still goes Pressed and still fires its action; it is
        /// checked again when the delay ends.
        /// </summary>
        [SerializeField] bool _allowTriggeringWhenDisabled;

        [SerializeField] AudioClip _triggerSound;

        [SerializeField]
        protected S2D_ButtonVisualBehaviour[] _buttonVisualBehaviours;

        [SerializeField]
        protected S2D_ShowHideBehaviour[] _buttonShowHideBehaviours;


        [SerializeField]
        bool _logWarnings = true;


        /// <summary>
        /// Seconds of real time between the accepted click and the action event; OnValidate keeps
        /// it within 0 to 1.5.
        /// </summary>
        [SerializeField]
        float _actionDelay = 0.2f;

        /// <summary>
        /// True while CoR_ActionDelay runs; it blocks further TriggerClickAction calls and is
        /// cleared in OnDisable if the coroutine was cut short.
        /// </summary>
        bool _actionDelayInEffect;




        [Space(15)]
        [SerializeField]
        bool _usesVisualBehaviour = true;


        [Space(15)]
        [SerializeField]
        bool _usesShowHideBehaviour = true;




        #endregion



        #region MonoBehaviour methods


        void OnValidate()
        {
            // Clamps Inspector edits, e.g. -0.3 becomes 0 and 2 becomes 1.5.
            if (_actionDelay < 0) _actionDelay = 0;
            else if (_actionDelay > 1.5f) _actionDelay = 1.5f;
        }


        /// <summary>
        /// Deactivation stops CoR_ActionDelay, so the button is made clickable again here.
        /// </summary>
        void OnDisable()
        {
            if (!_actionDelayInEffect) return;

            _actionDelayInEffect = false;
            // CoR_ActionDelay switched the collider off; without this the button would stay
            // unclickable after being activated again.
            if (_collider != null) _collider.enabled = true;
        }


        #endregion




        #region Events

        /// <summary>
        /// Called when button visual state was changed: eg. From pressed to highlighted or from idle to disabled.
        /// </summary>
        /// <param name="visualState"></param>
        public delegate void VisualStateChanged(S2D_Button button, S2D_ButtonVisualState currentState);
        public event VisualStateChanged E_VisualStateChanged;
        #endregion





        #region Properties

        public float ActionDelay {  get { return _actionDelay;  } }

        public S2D_ButtonVisualState CurrentState { get { return _currentState; } 
            // The event fires before the field is written, so a handler gets the new state as its
            // argument while CurrentState still returns the old one; setting the same value raises
            // nothing.
            set { if (_currentState != value) { if (E_VisualStateChanged != null) E_VisualStateChanged.Invoke(this, value); } _currentState = value; } }

        #endregion






        #region Protected methods

        protected override void Init()
        {
            // Sets the starting state before behaviours attach; it raises E_VisualStateChanged
            // only if the state differs from the serialized one.
            ResetVisualState();


            if(_usesVisualBehaviour)
            {
                // An empty Inspector array falls back to every visual behaviour found on this
                // object and its children.
                if (_buttonVisualBehaviours == null || _buttonVisualBehaviours.Length == 0) _buttonVisualBehaviours = GetComponentsInChildren<S2D_ButtonVisualBehaviour>();


                if (_logWarnings && _buttonVisualBehaviours.Length == 0) Debug.LogWarningFormat(this, "No ButtonVisualBehaviour script (eg. S2D_BVB_SpriteSwap) attached on button | {0} |. Be sure to attach at least one", gameObject.name);



                foreach (var behaviour in _buttonVisualBehaviours)
                {
                    behaviour.AttachToButton(this);
                }
            }


            if (_usesShowHideBehaviour)
            {
                // Same fallback for show/hide behaviours when none are assigned.
                if (_buttonShowHideBehaviours == null || _buttonShowHideBehaviours.Length == 0) _buttonShowHideBehaviours = GetComponentsInChildren<S2D_ShowHideBehaviour>();


                if (_logWarnings && _buttonShowHideBehaviours.Length == 0) Debug.LogWarningFormat(this, "No ShowHideBehaviour script (eg. S2D_SHB_Simple) attached on button | {0} |. Its best to attach at least one", gameObject.name);


                
                if (_buttonShowHideBehaviours.Length > 1)
                {
                    //One behaviour will handle execution if attached, so have to extrenualy call its Awake if more than one attached, to do its initialization
                    foreach (var behaviour in _buttonShowHideBehaviours)
                    {
                        behaviour.Awake();
                    }
                }
            }

           

            //OnDisabled is called later than init. Before Init, button should do nothing.
            E_DisableStateChanged += OnDisabledStateChanged;
            

            // Runs S2D_Clickable.Init, which finds the collider, and then sets _wasInitialized so
            // Init is not repeated.
            base.Init();
        }




        void ResetVisualState()
        {
            // Disabled always takes priority over Normal when a state is reset.
            CurrentState = IsDisabled ? S2D_ButtonVisualState.Disabled : S2D_ButtonVisualState.Normal;
        }


        /// <summary>
        /// Received by SendMessage from S2D_Raycaster when the pointer moves onto this object's
        /// collider.
        /// </summary>
        protected virtual void OnHighlightStart()
        {
            CheckInitialized();


            if (IsDisabled && !_allowHighlightingWhenDisabled) return;

            CurrentState = S2D_ButtonVisualState.Highlighted;
        }

        protected virtual void OnHighlightEnd()
        {
            CheckInitialized();


            // Returns to Normal, or Disabled if any disable reason exists, even if the button was
            // Pressed.
            ResetVisualState();
        }



        //Finger/Mouse controls

        void OnTouchDown()
        {
            CheckInitialized();


             // Only a press that starts on this button presses it; the click itself comes from
             // OnTouchUp.
             if (IsDisabled && !_allowTriggeringWhenDisabled) return;


            CurrentState = S2D_ButtonVisualState.Pressed;
        }
        
        void OnTouchEntered()
        {
            CheckInitialized();


            // Covers a held finger or mouse sliding onto the button, so it shows Pressed without a
            // new press.
            if (IsDisabled && !_allowTriggeringWhenDisabled) return;

            CurrentState = S2D_ButtonVisualState.Pressed;
        }

        void OnTouchUp()
        {
            CheckInitialized();


            ResetVisualState();

            // Releasing over the button resets the look first, then starts the delayed click;
            // sliding off instead goes through OnTouchExit, which only resets and never clicks.
            TriggerClickAction();
        }

        void OnTouchExit()
        {
            CheckInitialized();


            ResetVisualState();
        }



        

        /// <summary>
        /// triggerAction false runs the sound, visuals and delay without raising the action;
        /// soundOnly plays just the sound and returns with no delay or visual change.
        /// </summary>
        public void TriggerClickAction(bool triggerAction = true, bool soundOnly = false)
        {
            //Early outs
            if (IsDisabled && !_allowTriggeringWhenDisabled) return;

            // Repeated clicks during the delay are dropped, not queued.
            if (_actionDelayInEffect) return;



            // Stops every coroutine this component has started.
            StopAllCoroutines();

            //Sound needs to be triggered here, because we start Coroutine with action delay.
            if (soundOnly)
            {
                if (_triggerSound != null) FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
            }
            else
            {
                //Normal triggering path
                if (gameObject.activeInHierarchy)
                {
                    if (IsDisabled && !_allowTriggeringWhenDisabled)
                    {
                        //Do nothing
                    }
                    else
                    {
                        //Play sound
                        if (_triggerSound != null) FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
                        
                        //Button was triggered, run behaviour
                        foreach (var behaviour in _buttonVisualBehaviours)
                        {
                            // Runs on each assigned visual behaviour as soon as the click is
                            // accepted, before the delay starts.
                            behaviour.SetActionTriggeredState();
                        }


                        // StartCoroutine cannot run on an inactive object, which is why this path
                        // is skipped unless the object is active in the hierarchy.
                        StartCoroutine(CoR_ActionDelay(triggerAction));
                    }
                }
                
            }
        }


        /// <summary>
        /// Example: with _actionDelay 0.2, the collider is off and clicks are refused for 0.2 real
        /// seconds, then the state resets and the action fires.
        /// </summary>
        IEnumerator CoR_ActionDelay(bool triggerAction)
        {
            _actionDelayInEffect = true;
            // With the collider off, the raycaster's point test no longer hits this button during
            // the delay.
            _collider.enabled = false;


            // Real time, so the delay still ends while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(_actionDelay);


            _actionDelayInEffect = false;
            _collider.enabled = true;
            ResetVisualState();



            if (!triggerAction) yield break;


            //Action triggered
            if (!IsDisabled || _allowTriggeringWhenDisabled) ActionTriggered();
        }



        /// <summary>
        /// Reenables automatically if button is disabled
        /// </summary>
        /// <param name="delay"></param>
        public void Show(float delay = 0)
        {
            CheckInitialized();


            // Removes only the "isHidden" reason; any other disable reason keeps the button
            // disabled.
            ReEnable("isHidden");

            foreach (var behaviour in _buttonShowHideBehaviours)
            {
                behaviour.Show(delay);
            }
        }

        /// <summary>
        /// Disables automatically after showing animation finishes
        /// </summary>
        /// <param name="delay"></param>
        /// <param name="hideImmediate"></param>
        public void Hide(float delay = 0, bool hideImmediate = false)
        {
            CheckInitialized();


            if (hideImmediate)
            {
                foreach (var behaviour in _buttonShowHideBehaviours)
                {
                    // hideImmediate skips Hide(true, delay) and uses each behaviour's HideOnAwake
                    // path instead.
                    behaviour.HideOnAwake();
                }

                
            }
            else
            {
                foreach (var behaviour in _buttonShowHideBehaviours)
                {
                    behaviour.Hide(true, delay);
                }

                
            }

            // Disable runs within this call, before any delay passed to the behaviours has
            // elapsed, so clicks stop at once.
            Disable("isHidden");
        }



        /// <summary>
        /// Subscribed in Init; runs only when IsDisabled flips, so the look switches between
        /// Disabled and Normal.
        /// </summary>
        void OnDisabledStateChanged(bool isDisabled)
        {
            CheckInitialized();


            ResetVisualState();
        }


        #endregion
    }
}
