using UnityEngine;

/// <summary>
/// Clickable part of the bomb that zooms the camera to itself; while zoomed it stays unclickable
/// until navigation calls EnableNavButton.
/// </summary>
public class NavButton : MonoBehaviour {
    [Tooltip("The Orthographic Size of the camera when zoomed to this buttons possition")]
    public float targetCamOrthoSize;
    [Tooltip("Should the helper timer be enabled when zooming to this object")]
    public bool enableHelperTimer = true;

    [SerializeField]
    private bool _focusPointerVisibleOnZoomIn = true;

    public bool FocusPointerVisibleOnZoomIn {
        get { return _focusPointerVisibleOnZoomIn; }
    }

    public AudioClip clickedSound;

    private CameraNavigation navControler;
    private BoxCollider2D boxCollider;
    private ZoomInIconBehaviour myZoomIcon;
    private FocusableBombElement _myFocusableBombElement;

    /// <summary>
    /// Collider and icon are fetched here, but the enable/disable methods fetch again when null so
    /// they still work if called before Start.
    /// </summary>
    void Start()
    {
        //find the navControler and get its reference
        navControler = FindObjectOfType<CameraNavigation>();
        boxCollider = GetComponent<BoxCollider2D>();
        myZoomIcon = GetComponentInChildren<ZoomInIconBehaviour>();
    }
    void OnTouchUp()
    {
        //when pressed trigger the zoomIn function of Navcontroler and pass the size of the camera and the gameObject coordinates 
        navControler.ZoomInTo(gameObject,targetCamOrthoSize, enableHelperTimer);
        //triggerSound
        SoundManager.Instance.PlaySingle(clickedSound, true);
        // Disabling right after the click keeps a second touch from starting another zoom to the
        // same spot mid-movement.
        DisableNavButton(true);
    }

    /// <summary>
    /// Called from navigation when a nav button is pressed to give it the focus.
    /// Destroys the glowing outline and hides the zoom in icon before the camera zooms in.
    /// </summary>

    public void DisableNavButton(bool iconDisapearAtOnce)
    {
        if (_myFocusableBombElement == null)
        {
            _myFocusableBombElement = GetComponent<FocusableBombElement>();
        }

        // Requires a FocusableBombElement on this object; without one this line throws.
        _myFocusableBombElement.IsFocusable = false;

        // Removing the collider keeps this button from taking touches while the camera is zoomed
        // onto it.
        boxCollider.enabled = false;

        if (myZoomIcon == null)
        {
            myZoomIcon = GetComponentInChildren<ZoomInIconBehaviour>();
        }
        myZoomIcon.DisableIcon(iconDisapearAtOnce);
    }


    /// <summary>
    /// Called from navigation when we left given nav unit, so we can click it again.
    /// </summary>
    /// 
    public void EnableNavButton()
    {
        if (_myFocusableBombElement == null)
        {
            _myFocusableBombElement = GetComponent<FocusableBombElement>();
        }

        _myFocusableBombElement.IsFocusable = true;
        // boxCollider is only set in Start, so calling this before Start throws.
        boxCollider.enabled = true;

        if (myZoomIcon == null)
        {
            myZoomIcon = GetComponentInChildren<ZoomInIconBehaviour>();
        }
        myZoomIcon.EnableIcon(false);
    }

    #region for controlled crafts collider thing

    /// <summary>
    /// Acts on the first Module found under this button's parent, if any.
    /// </summary>
    public void DisableInternalClickabilityForControlledModule()
    {
        Module allowedToClickModule = transform.parent.GetComponentInChildren<Module>();
        if (allowedToClickModule != null)
        {
            allowedToClickModule.DisableInternalClickability();
        }
    }

    public void EnableInternalClickabilityForControlledModule()
    {
        Module allowedToClickModule = transform.parent.GetComponentInChildren<Module>();
        if (allowedToClickModule != null)
        {
            allowedToClickModule.EnableInternalClickability();
        }
    }

    #endregion
}
