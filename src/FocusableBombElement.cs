/*
 * Gives each bomb element its own frame size (0 to 5 per axis), glow shape, hover icon and pressed
 * icon for the shared FocusPointer. Every handler except OnHighlightEnd acts only in focus mode.
 * Highlighting moves the pointer here and shows the hover icon. Pressing or dragging in shows the
 * pressed icon and disables focus gestures, and releasing or dragging out re-enables them and
 * brings the hover icon back.
 */
using UnityEngine;
using FenteTor.UI;

/// <summary>
/// Focusable element that moves the shared FocusPointer and sets its icon when hovered in focus
/// mode.
/// </summary>
[ExecuteInEditMode]
public class FocusableBombElement : FocusableElement
{
    [SerializeField]
    private CursorIcon _hoveredOverCursorIcon;
    [SerializeField]
    private CursorIcon _pressedDownCursorIcon;
    [SerializeField]
    private bool _useCircGlow;
    /// <summary>
    /// Updated in every mode, so a release restores the hover icon only if the element is still
    /// highlighted.
    /// </summary>
    private bool _isHoveredOver;
    [Range(0f, 5f)]
    [SerializeField]
    private float _focusPointerXScale = 1f;
    [Range(0f, 5f)]
    [SerializeField]
    private float _focusPointerYScale = 1f;

    public float FocusPointerXScale
    {
        get
        {
            return _focusPointerXScale;
        }
    }
    public float FocusPointerYScale
    {
        get
        {
            return _focusPointerYScale;
        }
    }
    public bool UseCircGlow
    {
        get
        {
            return _useCircGlow;
        }
    }



    private void OnHighlightStart()
    {
        _isHoveredOver = true;
        if (MenuNavigation.I.CurrentMode == NavigationMode.FocusBased)
        {
            // The pointer follows only in focus mode; other navigation modes leave it where it is.
            FocusPointer.I.MoveFocusPointer(this);
            FocusPointer.I.ApplyIcon(_hoveredOverCursorIcon);
        }
    }
    private void OnHighlightEnd()
    {
        _isHoveredOver = false;
    }

    private void OnTouchDown()
    {
        if (MenuNavigation.I.CurrentMode == NavigationMode.FocusBased)
        {
            // None means "keep the hover icon" instead of clearing the pointer icon.
            if (_pressedDownCursorIcon != CursorIcon.None)
            {
                FocusPointer.I.ApplyIcon(_pressedDownCursorIcon);
            }
            // Gestures stay disabled until OnTouchUp or OnTouchExit re-enables them in focus mode.
            FocusNavigationManager.I.GesturesDisabled = true;
        }
    }

    private void OnTouchEntered()
    {
        if (MenuNavigation.I.CurrentMode == NavigationMode.FocusBased)
        {
            if (_pressedDownCursorIcon != CursorIcon.None)
            {
                FocusPointer.I.ApplyIcon(_pressedDownCursorIcon);
            }
            FocusNavigationManager.I.GesturesDisabled = true;
        }
    }
    private void OnTouchUp()
    {
        if (MenuNavigation.I.CurrentMode == NavigationMode.FocusBased)
        {
            // Gestures are re-enabled even when no pressed icon was set.
            FocusNavigationManager.I.GesturesDisabled = false;
            // The hover icon is restored only if a pressed icon replaced it in the first place.
            if (_pressedDownCursorIcon != CursorIcon.None)
            {
                if (_isHoveredOver)
                {
                    FocusPointer.I.ApplyIcon(_hoveredOverCursorIcon);
                }
            }
        }
    }

    private void OnTouchExit()
    {
        if (MenuNavigation.I.CurrentMode == NavigationMode.FocusBased)
        {
            FocusNavigationManager.I.GesturesDisabled = false;
            if (_pressedDownCursorIcon != CursorIcon.None)
            {
                if (_isHoveredOver)
                {
                    FocusPointer.I.ApplyIcon(_hoveredOverCursorIcon);
                }
            }
        }
    }
}
