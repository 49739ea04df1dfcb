/*
 * A touch release on this panel, while IsActive, sends ClosePopup with true to controlledPopup and
 * calls DisableQuitDialog on the scene's OverlayBehaviour, each only when present. At start it
 * sizes its BoxCollider2D to its rect.
 */
using UnityEngine;

public class PopupPanel : MonoBehaviour
{
    public GameObject controlledPopup;

    OverlayBehaviour ob;

    [SerializeField]
    bool _isActive = true;

    public bool IsActive
    {
        get
        {
            return _isActive;
        }

        set
        {
            _isActive = value;
        }
    }

    void OnTouchUp()
    { 
        if(_isActive)
        {
            if(controlledPopup != null)
                controlledPopup.SendMessage("ClosePopup", true);
            if (ob != null)
                ob.DisableQuitDialog(); // if there is a background

        }
    }

	// Use this for initialization
	void Start ()
    {
        ob = FindObjectOfType<OverlayBehaviour>();
        AdjustBoxCollider();
    }

    void AdjustBoxCollider()
    {
        BoxCollider2D bc = GetComponent<BoxCollider2D>();
        RectTransform rt = GetComponent<RectTransform>();
        // The collider is sized once at Start, so later layout changes are not picked up.
        bc.size = new Vector2(rt.rect.width, rt.rect.height);
    }
}
