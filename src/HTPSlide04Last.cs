/*
 * Final how-to-play slide. While shown, it blocks slide changing in the scene controller. In
 * focus-based navigation, a leftward repeated movement while its hero button is highlighted goes
 * back one slide through the controller's left-arrow handler.
 */
using FenteTor.GameInput;
using FenteTor.UI;

using UnityEngine;

public class HTPSlide04Last : HTPSlide, IRepeatedMovementListener
{
    [SerializeField]
    private S2D_Button _heroButton;

    /// <summary>
    /// Lets movement events that arrive while the slide is hidden be ignored.
    /// </summary>
    private bool _isVisible;

    /// <summary>
    /// Found with FindObjectOfType on first use and cached for later calls.
    /// </summary>
    private HowToPlayScene _sceneController;

    public override void ShowSlide()
    {
        base.ShowSlide();
        _isVisible = true;
        if (_sceneController == null)
        {
            _sceneController = FindObjectOfType<HowToPlayScene>();
        }
        _sceneController.SlideChangingDisabled = true;
    }

    public override void HideSlide()
    {
        base.HideSlide();
        _isVisible = false;
        if (_sceneController == null)
        {
            _sceneController = FindObjectOfType<HowToPlayScene>();
        }
        _sceneController.SlideChangingDisabled = false;
    }

    public void OnRepeatedMovement(Vector2 repeatedMovement, S2D_RepeatedMovementTriggerer triggerer)
    {
        if (!_isVisible)
        {
            return;
        }

        if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased)
        {
            return;
        }

        if (repeatedMovement.ToHeading() == InputHeading.Left && _heroButton.CurrentState == S2D_ButtonVisualState.Highlighted)
        {
            if (_sceneController == null)
            {
                _sceneController = FindObjectOfType<HowToPlayScene>();
            }
            // Null is passed as the clicked element.
            _sceneController.OnLeftArrowClicked(null);
        }
    }
}
