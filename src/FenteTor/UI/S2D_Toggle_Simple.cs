/*
 * Button that switches a three-state toggle on each press and shows a matching sprite on one
 * Image. Undefined is the starting state, and a press from Undefined or Disabled goes to Enabled.
 * SetToggleState ignores a repeat of the current state, so E_ToggleStateChanged fires only on a
 * real change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteTor.UI
{
    public enum ToggleState
    {
        Undefined,
        Disabled,
        Enabled
    }

    public class S2D_Toggle_Simple : S2D_Button
    {
        [Header("Toggle Setup")]
        [SerializeField]
        private Image _affectedImage;
        [SerializeField]
        private Sprite _undefinedSprite;
        [SerializeField]
        private Sprite _disabledSprite;
        [SerializeField]
        private Sprite _enabledSprite;

        public ToggleState CurrentToggleState { get; private set; }

        /// <summary>
        /// Handlers take no arguments; read CurrentToggleState for the new value.
        /// </summary>
        public event ToggleStateChanged E_ToggleStateChanged;
        public delegate void ToggleStateChanged();

        protected override void ActionTriggered()
        {
            if (CurrentToggleState == ToggleState.Undefined || CurrentToggleState == ToggleState.Disabled)
            {
                SetToggleState(ToggleState.Enabled);
            }
            else
            {
                SetToggleState(ToggleState.Disabled);
            }
        }

        public void SetToggleState(ToggleState stateToSet)
        {
            if (CurrentToggleState == stateToSet)
            {
                return;
            }

            if (stateToSet == ToggleState.Undefined)
            {
                // A null sprite clears the Image instead of keeping the old one.
                _affectedImage.sprite = _undefinedSprite != null ? _undefinedSprite : null;
            }
            else if (stateToSet == ToggleState.Disabled)
            {
                _affectedImage.sprite = _disabledSprite != null ? _disabledSprite : null;
            }
            else if (stateToSet == ToggleState.Enabled)
            {
                _affectedImage.sprite = _enabledSprite != null ? _enabledSprite : null;
            }

            // The state is stored before the event fires, so handlers see the new value.
            CurrentToggleState = stateToSet;

            if (E_ToggleStateChanged != null)
            {
                E_ToggleStateChanged.Invoke();
            }
        }
    }
}
