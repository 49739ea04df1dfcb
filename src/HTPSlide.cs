/*
 * Base for how-to-play slides. It fades the main content in and out, can play an extra animator,
 * and switches the slide's buttons between disabled and focusable. Buttons start disabled under a
 * notShown key and are usable only while the slide is shown. Subclasses extend Show and Hide and
 * call these base versions.
 */
using FenteTor.UI;

using UnityEngine;

public class HTPSlide : MonoBehaviour
{
    [SerializeField]
    private S2D_SHB_FadeInOut _mainContentFader;
    [SerializeField]
    private S2D_SHB_Animator _animatedShowHideBehaviour;
    [SerializeField]
    private S2D_Button[] _buttons;

    [SerializeField]
    private float _delayToAnimation= 1.0f;
    protected virtual void Start()
    {
        if (_buttons != null && _buttons.Length > 0)
        {
            foreach(S2D_Button button in _buttons)
            {
                button.Disable("notShown");
                // Every listed button must carry a FocusableElement, because the result of
                // GetComponent is used without a check.
                button.GetComponent<FocusableElement>().IsFocusable = false;
            }
        }
    }

    public virtual void ShowSlide()
    {
        SelfSpawnSingletonGO<VirtualPointer>.I.MoveOffScreen();
        _mainContentFader.Show(0.0f, false, 0.5f);
        if (_animatedShowHideBehaviour != null)
        {
            // The extra animation waits _delayToAnimation seconds, one by default, while the main
            // content starts fading in at once.
            _animatedShowHideBehaviour.Show(_delayToAnimation, false, 0.5f);
        }
        if (_buttons != null && _buttons.Length > 0)
        {
            foreach (S2D_Button button in _buttons)
            {
                button.ReEnable("notShown", false);
                button.GetComponent<FocusableElement>().IsFocusable = true;
            }
        }
        // Focus is reset after a 0.7 second delay, once the buttons above have been re-enabled.
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(0.7f, true);
    }

    public virtual void HideSlide()
    {
        _mainContentFader.Hide(true, 0.0f, false, 0.3f);
        if (_animatedShowHideBehaviour != null)
        {
            _animatedShowHideBehaviour.Hide(true, 0.0f, false, 0.3f);
        }
        if (_buttons != null && _buttons.Length > 0)
        {
            foreach (S2D_Button button in _buttons)
            {
                // Uses the same notShown key that ShowSlide re-enables.
                button.Disable("notShown");
                button.GetComponent<FocusableElement>().IsFocusable = false;
            }
        }
    }
}
