/*
 * Animates a Transform's scale with DOTween to show a button's visual state. ApplyCurrentState
 * kills any running scale tween on the Transform and starts one toward the new state's scale.
 * SetActionTriggeredState plays the press tween, and that tween calls StopActionTriggeredState
 * when it completes to return to the button's current state.
 */
namespace FenteTor.UI
{
    using DG.Tweening;
    using UnityEngine;

    public class S2D_BVB_ScaleChange_Tween : S2D_ButtonVisualBehaviour
    {
        #region Inspector fields
        [Space(10)]
        [Tooltip("By default the Transform of the body will be found automatically (GetComponent). Set to true if you want to set it manualy.")]
        [SerializeField] private bool       _useCustomTransform = false;
        [HideWhenFalse("_useCustomTransform")]
        [SerializeField] private Transform  _bodyTransform      = null;

        [Header("State Scales")]
        [SerializeField] private float _highlitedScale   = 1.2f;
        [SerializeField] private Ease _highlightedEase = Ease.OutBounce;

        [SerializeField] private float _pressedDownScale = 0.95f;
        [SerializeField] private Ease  _pressedDownEase  = Ease.InOutBack;

        [SerializeField] private float _disabledScale    = 1f;

        [SerializeField] private float _transitionDuration = 0.3f;
        #endregion

        protected override void Init()
        {
            if(!_useCustomTransform)
            {
                // GetComponent<Transform> returns this object's own Transform, so the error below
                // can fire only when a custom Transform was left empty.
                _bodyTransform = GetComponent<Transform>();
            }
            if(_bodyTransform == null)
            {
                Debug.LogError("No Transform component found on this Transform or its children", gameObject);
            }
            base.Init();
        }
        #region Mono-Behaviour 
        protected override void ApplyCurrentState(S2D_Button button, S2D_ButtonVisualState currentState)
        {
            if (!Application.isPlaying || ActionTriggeredAnimationInAction)
            {
                return;
            }
            CheckInitialized();
            // Passing false to Kill leaves the scale where the old tween stopped, so the new tween
            // starts from there instead of jumping.
            DOTween.Kill(_bodyTransform, false);
            switch(currentState)
            {
                case S2D_ButtonVisualState.Normal:
                { 
                    if(_bodyTransform)
                    {
                        // Returning to normal uses 70% of the duration with a fixed InExpo ease,
                        // for example 0.21 s for the default 0.3.
                        _bodyTransform.DOScale(Vector3.one, _transitionDuration * 0.7f).SetEase(Ease.InExpo);
                    }
                }
                break;

                case S2D_ButtonVisualState.Disabled:
                {
                    if(_bodyTransform)
                    {
                        // Disabled is applied instantly, without a tween.
                        _bodyTransform.localScale  = new Vector3(_disabledScale, _disabledScale, 1);
                    }
                }
                break;

                case S2D_ButtonVisualState.Pressed:
                {
                    if(_bodyTransform)
                    {
                        _bodyTransform.DOScale(new Vector3(_pressedDownScale, _pressedDownScale, 1), _transitionDuration)
                                      .SetEase(_pressedDownEase);
                    }
                }
                break;


                case S2D_ButtonVisualState.Highlighted:
                {
                    if(_bodyTransform)
                    {
                        _bodyTransform.DOScale(new Vector3(_highlitedScale, _highlitedScale, 1), _transitionDuration)
                                    .SetEase(_highlightedEase);
                    }
                    
                }
                break;
            }
        }


        // Is called from outside, so some additional events can be triggered with this function
        public override void SetActionTriggeredState()
        {
            CheckInitialized();

            // The flag is set before killing tweens, so state events cannot start a competing
            // tween while the press plays.
            ActionTriggeredAnimationInAction = true;
            DOTween.Kill(_bodyTransform, false);
            if(_bodyTransform)
            {
                // The end of the press tween, rather than a timer, releases the held state, so the
                // hold lasts _transitionDuration.
                _bodyTransform.DOScale(new Vector3(_pressedDownScale, _pressedDownScale, 1), _transitionDuration)
                        .SetEase(_pressedDownEase)
                        .OnComplete(StopActionTriggeredState);
            }


        }

        public void StopActionTriggeredState()
        {
            CheckInitialized();
            // The flag must be cleared first, because ApplyCurrentState returns early while it is
            // set.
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
        #endregion
    }
}
