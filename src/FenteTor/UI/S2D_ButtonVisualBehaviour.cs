/*
 * Base for components that display an S2D_Button's visual state; subclasses apply each state and
 * provide the action-triggered effect.
 */
namespace FenteTor.UI
{
    using UnityEngine;

    public abstract class S2D_ButtonVisualBehaviour : S2D_Component
    {
        protected S2D_Button _servicedButton    = null;
        protected bool       ActionTriggeredAnimationInAction = false;
        
        protected abstract void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState);
        public abstract void SetActionTriggeredState();

        /// <summary>
        /// Subscribes ApplyCurrentState to the button's state event and applies the current state
        /// at once. Passing null only clears the button.
        /// </summary>
        public void AttachToButton(S2D_Button toAttachTo)
        {
            _servicedButton = toAttachTo;
            if(_servicedButton != null)
            {
                _servicedButton.E_VisualStateChanged += ApplyCurrentState;
                ApplyCurrentState(_servicedButton, _servicedButton.CurrentState);
            }
        }
    }
}
