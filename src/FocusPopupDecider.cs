/*
 * Holds one focusable element and a list of them as inspector references, with no behavior.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FocusPopupDecider : MonoBehaviour
{
    public FocusableElement_OLD onOpenPopupFocus;
    public FocusableElement_OLD[] onClosePopupFocus;

}
