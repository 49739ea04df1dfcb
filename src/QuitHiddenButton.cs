/*
 * Shows the debug info panel on a touch, or when FixFlashlight is released while MenuOptions is
 * held.
 */
using UnityEngine;
using FenteTor.GameInput;

public class QuitHiddenButton : MonoBehaviour, IGameButtonsListener
{
    public DebugInfoPanel debugInfoPanel;

    /// <summary>
    /// Set when MenuOptions goes down and cleared when it goes up; it marks the first key of the
    /// combination.
    /// </summary>
    private bool _isMenuButtonHeld;
    
    #region Unity Functions
    
    private void OnTouchUp()
    {
        debugInfoPanel.SetVisible();
    }
    
    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked == GameButton.MenuOptions)
            _isMenuButtonHeld = true;
    }

    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        
    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked == GameButton.MenuOptions)
            _isMenuButtonHeld = false;
        
        // Release order matters: if MenuOptions is let go first, the flag is already false and the
        // panel stays hidden.
        if (clicked == GameButton.FixFlashlight && _isMenuButtonHeld)
        {
            debugInfoPanel.SetVisible();
        }
    }
    #endregion
}
