/*
 * Shows a button's visual state by setting the local scale of one Transform instantly, with no
 * animation. ApplyCurrentState sets one scale per state. An action trigger holds the pressed scale
 * until StopActionTriggeredState reapplies the scale of the button's current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteTor.UI
{
    public class S2D_BVB_ScaleChange_Simple : S2D_ButtonVisualBehaviour
    {
        [Space(10)]
        [Tooltip("By default the Transform of the body will be found automatically (GetComponent). Set to true if you want to set it manualy.")]
        [SerializeField] private bool       _useCustomTransform = false;
        [HideWhenFalse("_useCustomTransform")]
        [SerializeField] private Transform  _bodyTransform      = null;

        [Header("State Scales")]
        [SerializeField] private float _highlightedScale   = 1.2f;

        [SerializeField] private float _pressedDownScale = 0.95f;

        [SerializeField] private float _disabledScale    = 1f;



        protected override void Init()
        {
            if(!_useCustomTransform)
            {
                // GetComponent<Transform> returns this object's own Transform, which every
                // GameObject has, so the error below fires only when a custom Transform was asked
                // for but left empty.
                _bodyTransform  = GetComponent<Transform>();
            }
            if(_bodyTransform == null)
            {
                Debug.LogError("No Transform component found on this Transform or its children", gameObject);
            }
            
            base.Init();
        }

        protected override void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState)
        {
            if (!Application.isPlaying || ActionTriggeredAnimationInAction)
            {
                return;
            }
            CheckInitialized();
            switch(currentState)
            {
                case S2D_ButtonVisualState.Normal:
                { 
                    // Normal uses Vector3.one rather than a field. The other states keep z at 1;
                    // for example, pressed gives (0.95, 0.95, 1).
                    _bodyTransform.localScale = Vector3.one;
                }
                break;

                case S2D_ButtonVisualState.Disabled:
                {
                    _bodyTransform.localScale = new Vector3(_disabledScale, _disabledScale, 1);
                }
                break;

                case S2D_ButtonVisualState.Pressed:
                {
                    _bodyTransform.localScale = new Vector3(_pressedDownScale, _pressedDownScale, 1);
                }
                break;


                case S2D_ButtonVisualState.Highlighted:
                {
                    _bodyTransform.localScale = new Vector3(_highlightedScale, _highlightedScale, 1);
                }
                break;
            }
        }


        // Is called from outside, so some additional events can be triggered with this function
        public override void SetActionTriggeredState()
        {
            CheckInitialized();

            // The flag is set before scaling, so state events are ignored while the pressed scale
            // is held.
            ActionTriggeredAnimationInAction = true;
            _bodyTransform.localScale = new Vector3(_pressedDownScale, _pressedDownScale, 1);
            
            if(CoroutineRuner.I.HasAnyCoroutineRunning(this))
            {
                CoroutineRuner.I.StopAllMyCoroutines(this);
            }
            // Coroutines already registered for this behaviour are stopped before
            // StopActionTriggeredState is scheduled. The wait is the button's ActionDelay, or 0.2
            // when no button is attached.
            CoroutineRuner.I.RunDelayCoroutine(this, _servicedButton != null ? _servicedButton.ActionDelay : 0.2f, StopActionTriggeredState, true);

        }

        public void StopActionTriggeredState()
        {
            CheckInitialized();
            // Clearing the flag first lets ApplyCurrentState run. Without a button, the scale
            // returns to 1.
            ActionTriggeredAnimationInAction = false;
            if(_servicedButton != null)
            {
                ApplyCurrentState(_servicedButton, _servicedButton.CurrentState);
            }
            else
            {
                ApplyCurrentState(null, S2D_ButtonVisualState.Normal);
            }
        }

    }
}
