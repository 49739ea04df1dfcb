/*
 * Recolours one UI Image to match a button's visual state, with a separate colour per state.
 * ApplyCurrentState swaps the colour whenever the button reports a state. SetActionTriggeredState
 * shows the pressed colour and blocks state updates until StopActionTriggeredState restores the
 * colour of the button's current state.
 */
namespace FenteTor.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class S2D_BVB_ColorSwap_Image : S2D_ButtonVisualBehaviour
    {

        [Space(10)]
        [Tooltip("By default the Image of the body will be found automatically (GetComponentsInChildren). Set to true if you want to set it manualy.")]
        [SerializeField] private bool   _useCustomBodyImage = false;
        [HideWhenFalse("_useCustomBodyImage")]
        [SerializeField] private Image  _bodyRenderer       = null;

        [Header("State Sprites")]
        [SerializeField] private Color _normalColor      = new Color32(240, 240, 240, 255);
        [SerializeField] private Color _highlightedColor = new Color32(51, 164, 244, 255);
        [SerializeField] private Color _pressedDownColor = new Color32(240, 240, 240, 255);
        [SerializeField] private Color _disabledColor    = new Color(0.7f, 0.7f, 0.7f, 1.0f);
    
    
        protected override void Init()
        {
            if(!_useCustomBodyImage)
            {
                // GetComponentInChildren checks this GameObject before its children, so an Image
                // here wins over one on a child.
                _bodyRenderer  = GetComponentInChildren<Image>();
            }
            if(_bodyRenderer == null)
            {
                Debug.LogError("No Image component found on this Transform or its children", gameObject);
            }
            
            base.Init();
        }
    
        protected override void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState)
        {
            // The method does nothing in edit mode and while the action-triggered colour is held,
            // so button events during that time cannot overwrite it.
            if (!Application.isPlaying || ActionTriggeredAnimationInAction)
            {
                return;
            }
            CheckInitialized();
            switch(currentState)
            {
                case S2D_ButtonVisualState.Normal:
                { 
                    _bodyRenderer.color = _normalColor;
                }
                break;

                case S2D_ButtonVisualState.Disabled:
                {
                    _bodyRenderer.color = _disabledColor;
                }
                break;

                case S2D_ButtonVisualState.Pressed:
                {
                    _bodyRenderer.color = _pressedDownColor;
                }
                break;


                case S2D_ButtonVisualState.Highlighted:
                {
                    _bodyRenderer.color = _highlightedColor;
                }
                break;
            }
        }


        // Is called from outside, so some additional events can be triggered with this function
        public override void SetActionTriggeredState()
        {
            CheckInitialized();
            // The flag is set before recolouring, so ApplyCurrentState calls from here on are
            // ignored.
            ActionTriggeredAnimationInAction = true;
            _bodyRenderer.color = _pressedDownColor;

            // Earlier coroutines registered for this behaviour are stopped before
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
            // The flag must be cleared first, because ApplyCurrentState returns early while it is
            // set. Without a button, the Normal colour is applied.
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
        /// These setters only store the colour. It shows the next time a state is applied.
        /// </summary>
        public void SetNormalColor(Color toSet)      => _normalColor      = toSet;
        public void SetHighlightedColor(Color toSet) => _highlightedColor = toSet;
        public void SetPressedColor(Color toSet)     => _pressedDownColor = toSet;
        public void SetDisabledColor(Color toSet)    => _disabledColor    = toSet;
    
    }
}
