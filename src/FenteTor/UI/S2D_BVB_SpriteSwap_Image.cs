/*
 * Swaps the sprite on a UI Image to match a button's visual state, and falls back to a gray tint
 * when no disabled sprite is set. Init finds the Image, unless a custom one is set, and records
 * its starting color as the color to restore. ApplyCurrentState works only in play mode and is
 * skipped while an action-triggered display runs. SetActionTriggeredState shows the pressed sprite
 * and schedules StopActionTriggeredState after the button's action delay; that method clears the
 * flag and reapplies the button's current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FenteTor.UI
{
    public class S2D_BVB_SpriteSwap_Image : S2D_ButtonVisualBehaviour
    {
        /// <summary>
        /// A null sprite leaves the Image's sprite unchanged for that state. The one exception is
        /// Disabled, which falls back to the normal sprite plus a tint.
        /// </summary>
        [Header("State Sprites")]
        [SerializeField]
        private Sprite _normalSprite;
        [SerializeField]
        private Sprite _highlightedSprite;
        [SerializeField]
        private Sprite _pressedDownSprite;
        [SerializeField]
        private Sprite _disabledSprite;


        /// <summary>
        /// When false, Init overwrites _bodyRenderer with the first Image found on this object or
        /// its children.
        /// </summary>
        [Space(10f)]
        [Tooltip("By default the Image of the body will be found automatically (GetComponentsInChildren). Set to true if you want to set it manualy.")]
        [SerializeField]
        private bool _useCustomBodyImage;

        [HideWhenFalse("_useCustomBodyImage")]
        [SerializeField]
        private Image _bodyRenderer;

        /// <summary>
        /// This color also acts as a marker. ApplyCurrentState compares the Image's color to it to
        /// decide whether to restore _enabledColor.
        /// </summary>
        [Tooltip("If no Disabled Sprite is supplied, disabled color will be used instead")]
        [SerializeField]
        private Color _disabledColor = new Color(.7f, .7f, .7f, 1f);

        /// <summary>
        /// Captured once in Init from the Image's color, so the color is restored after the
        /// disabled tint comes off.
        /// </summary>
        private Color _enabledColor;

        protected override void Init()
        {
            if (!_useCustomBodyImage)
            {
                _bodyRenderer = GetComponentInChildren<Image>();
            }

            if (_bodyRenderer == null)
            {
                // Passing gameObject as the context makes the console entry point at this object.
                Debug.LogError($"No Image component found on this Transform or its children", gameObject);
            }
            else
            {
                _enabledColor = _bodyRenderer.color;
            }

            base.Init();
        }

        protected override void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState)
        {
            // In edit mode nothing is written, so the sprite and color serialized on the Image
            // stay as authored.
            if (!Application.isPlaying)
            {
                return;
            }

            // While the pressed sprite from an action is showing, state changes are ignored.
            // StopActionTriggeredState reapplies the latest state afterwards.
            if (ActionTriggeredAnimationInAction)
            {
                return;
            }

            CheckInitialized();

            // Leaving the disabled state takes the disabled tint off again.
            if (currentState != S2D_ButtonVisualState.Disabled && _bodyRenderer.color == _disabledColor)
            {
                _bodyRenderer.color = _enabledColor;
            }

            switch (currentState)
            {
                case S2D_ButtonVisualState.Normal:
                    if (_normalSprite != null)
                    {
                        _bodyRenderer.sprite = _normalSprite;
                    }
                    break;
                // Without a disabled sprite, the normal sprite is shown tinted with
                // _disabledColor. The color check above detects that tint on the next state
                // change.
                case S2D_ButtonVisualState.Disabled:
                    if (_disabledSprite != null)
                    {
                        _bodyRenderer.sprite = _disabledSprite;
                    }
                    else
                    {
                        if (_normalSprite != null)
                        {
                            _bodyRenderer.sprite = _normalSprite;
                        }

                        // Any other state puts the Image's own color back.
                        _bodyRenderer.color = _disabledColor;
                    }
                    break;
                // Pressed and Highlighted have no fallback: a null sprite keeps whatever sprite
                // was already shown.
                case S2D_ButtonVisualState.Pressed:
                    if (_pressedDownSprite != null)
                    {
                        _bodyRenderer.sprite = _pressedDownSprite;
                    }
                    break;
                case S2D_ButtonVisualState.Highlighted:
                    if (_highlightedSprite != null)
                    {
                        _bodyRenderer.sprite = _highlightedSprite;
                    }
                    break;
            }
        }

        /// <summary>
        /// The flag is set first, so ApplyCurrentState calls made before the delay ends do nothing.
        /// </summary>
        public override void SetActionTriggeredState()
        {
            CheckInitialized();
            ActionTriggeredAnimationInAction = true;
            if (_pressedDownSprite != null)
            {
                _bodyRenderer.sprite = _pressedDownSprite;
            }

            // Stopping this owner's running coroutines cancels an earlier pending stop, so a
            // repeated trigger restarts the full delay.
            if (CoroutineRuner.I.HasAnyCoroutineRunning(this))
            {
                CoroutineRuner.I.StopAllMyCoroutines(this);
            }

            // The delay is the serviced button's ActionDelay, or 0.2 seconds when there is no
            // button.
            CoroutineRuner.I.RunDelayCoroutine(this, _servicedButton != null ? _servicedButton.ActionDelay : 0.2f, StopActionTriggeredState, true);
        }

        public void StopActionTriggeredState()
        {
            CheckInitialized();
            // The flag must be cleared before ApplyCurrentState, which otherwise returns early.
            // Without a serviced button the Normal state is applied.
            ActionTriggeredAnimationInAction = false;

            if (_servicedButton != null)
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
