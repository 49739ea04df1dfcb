/*
 * Recolours one TextMeshProUGUI label to match a button's visual state, with a separate colour per
 * state. ApplyCurrentState swaps the label colour whenever the button reports a state.
 * SetActionTriggeredState holds the pressed colour and blocks state updates until
 * StopActionTriggeredState reapplies the colour of the button's current state.
 */
namespace FenteTor.UI
{
    using UnityEngine;
    using TMPro;
    using UnityEngine.UI;

    public class S2D_BVB_ColorSwap_TextMeshProUGUI : S2D_ButtonVisualBehaviour
    {

        #region Inspector fields
        [Space(10)]
        [Tooltip("By default the Image of the body will be found automatically (GetComponentsInChildren). Set to true if you want to set it manualy.")]
        [SerializeField] private bool           _useCustomLabel   = false;
        [HideWhenFalse("_useCustomLabel")]
        [SerializeField] private TextMeshProUGUI _textLabel   = null;

        [Header("State Colors")]
        [SerializeField] private Color _normalColor      = new Color32(255, 248, 225, 255);
        [SerializeField] private Color _highlightedColor = new Color32(51, 164, 244, 255);
        [SerializeField] private Color _pressedDownColor = new Color32(240, 240, 240, 255);
        [SerializeField] private Color _disabledColor    = new Color(0.7f, 0.7f, 0.7f, 1.0f);
        #endregion
    
    
        protected override void Init()
        {
            if(!_useCustomLabel)
            {
                // GetComponentInChildren checks this GameObject before its children, so a label
                // here wins over one on a child.
                _textLabel  = GetComponentInChildren<TextMeshProUGUI>();
            }
            if(_textLabel == null)
            {
                Debug.LogError("No TextMeshProUGUI component found on this Transform or its children", gameObject);
            }
            base.Init();
        }
    
        #region Mono-Behaviour
        protected override void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState)
        {
            // The method does nothing in edit mode and while the pressed colour is held after an
            // action, so state events in that window leave the label alone.
            if (!Application.isPlaying || ActionTriggeredAnimationInAction)
            {
                return;
            }
            CheckInitialized();
            switch(currentState)
            {
                case S2D_ButtonVisualState.Normal:
                { 
                    _textLabel.color = _normalColor;
                }
                break;

                case S2D_ButtonVisualState.Disabled:
                {
                    _textLabel.color = _disabledColor;
                }
                break;

                case S2D_ButtonVisualState.Pressed:
                {
                    _textLabel.color = _pressedDownColor;
                }
                break;


                case S2D_ButtonVisualState.Highlighted:
                {
                    _textLabel.color = _highlightedColor;
                }
                break;
            }
        }


        // Is called from outside, so some additional events can be triggered with this function
        public override void SetActionTriggeredState()
        {
            CheckInitialized();

            // The flag is raised before the colour changes, so ApplyCurrentState ignores incoming
            // states from this point.
            ActionTriggeredAnimationInAction = true;
            _textLabel.color = _pressedDownColor;

            // Coroutines already registered for this behaviour are stopped before
            // StopActionTriggeredState is scheduled. The wait is the button's ActionDelay, or 0.2
            // when no button is attached.
            if(CoroutineRuner.I.HasAnyCoroutineRunning(this))
            {
                CoroutineRuner.I.StopAllMyCoroutines(this);
            }
            CoroutineRuner.I.RunDelayCoroutine(this, _servicedButton != null ? _servicedButton.ActionDelay : 0.2f, StopActionTriggeredState, true);
        }

        public void StopActionTriggeredState()
        {
            CheckInitialized();
            // The flag must be cleared before ApplyCurrentState runs, or that call would return
            // without recolouring. With no button, the Normal colour is used.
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


        /// <summary>
        /// These setters only store the colour. The label changes the next time a state is applied.
        /// </summary>
        public void SetNormalColor(Color toSet)      => _normalColor      = toSet;
        public void SetHighlightedColor(Color toSet) => _highlightedColor = toSet;
        public void SetPressedColor(Color toSet)     => _pressedDownColor = toSet;
        public void SetDisabledColor(Color toSet)    => _disabledColor    = toSet;

        #endregion
    }   
}
