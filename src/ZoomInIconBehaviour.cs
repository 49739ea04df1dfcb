/*
 * Shows or hides a zoom-in icon through the Animator's "visible" bool and the outline animator's
 * enabled state, either at once or after a random delay. _iconShouldBeVisible holds the latest
 * request, so a delayed call does nothing if an opposite request arrived in the meantime. While
 * the object is inactive, requests only update the flag, and OnEnable applies it later.
 */
using UnityEngine;

public class ZoomInIconBehaviour : MonoBehaviour
{

    public Animator myAnim;
    public Animator outlineAnim;

    private CameraNavigation camNav;
    private bool _iconShouldBeVisible = false;

    void Start()
    {
        camNav = FindObjectOfType<CameraNavigation>();
    }

    public void DisableIcon(bool atOnce)
    {
        _iconShouldBeVisible = false; // turn of all delayed queries
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (atOnce)
        {
            myAnim.SetBool("visible", false);
            outlineAnim.enabled = false;
        }
        else
        {
            // The delay is 0.1 to 0.5 s. Invoke does not cancel calls that are already queued, so
            // a show and a hide may both be pending, and the flag decides which one acts.
            Invoke("DisableIconDelayed", Random.Range(0.1f, 0.5f));
        }
    }

    void DisableIconDelayed()
    {
        if (!gameObject.activeInHierarchy || _iconShouldBeVisible)
        {
            return;
        }
        myAnim.SetBool("visible", false);
        outlineAnim.enabled = false;
    }

    public void EnableIcon(bool atOnce)
    {
        _iconShouldBeVisible = true;
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (atOnce)
        {
            myAnim.SetBool("visible", true);
            outlineAnim.enabled = true;
        }
        else
        {
            Invoke("EnableIconDelayed", Random.Range(0.2f, 1f));
        }
    }

    void EnableIconDelayed()
    {
        if (!gameObject.activeInHierarchy || !_iconShouldBeVisible)
        {
            return;
        }
        // While the camera hovers over something, only the outline turns on and the icon stays
        // hidden.
        if (camNav.CurrentlyHoveredOver == null)
        {
            myAnim.SetBool("visible", true);
        }
        outlineAnim.enabled = true;
    }

    private void OnEnable()
    {
        // Applies a request made while inactive: a pending show is queued again with a delay, and
        // a pending hide is applied at once.
        if (_iconShouldBeVisible && !myAnim.GetBool("visible"))
        {
            Invoke("EnableIconDelayed", Random.Range(0.2f, 1f));
        }

        if (!_iconShouldBeVisible && myAnim.GetBool("visible"))
        {
            DisableIcon(true);
        }
    }
}
