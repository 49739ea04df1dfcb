/*
 * Mirrors the HelperTimer's two digit texts while active and slides itself in and out through the
 * Animator's "show" bool. Activate shows it only when a timer was found and the animator is active
 * and enabled, but it plays the panic sound in every case. Disactivate hides it. With
 * immediatelyAndPermanately set, it also disables the animator, deactivates the direct children
 * and stops mirroring. After a normal hide, SetInactive stops the mirroring.
 */
using UnityEngine;
using TMPro;

public class TimeSubtractionDisplay : MonoBehaviour
{
    public TextMeshProUGUI frontDigits;
    public TextMeshProUGUI backDigits;

    public AudioClip panicSound;

    Animator myAnimator;
    HelperTimer helperTimer;

    bool isActive;

    void Start()
    {
        helperTimer = FindObjectOfType<HelperTimer>();
        // A missing timer is only logged in debug builds; afterwards Activate only plays the sound
        // and Disactivate does nothing.
        if (helperTimer == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError("Cannot find helper timer");
            }
        }
        myAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        if (isActive)
        {
            // The texts are copied every frame so the shown digits follow the running timer.
            frontDigits.text = helperTimer.frontDigits.text;
            backDigits.text = helperTimer.backDigits.text;
        }
    }

    public void Activate()
    {
        if (helperTimer != null && myAnimator.isActiveAndEnabled)
        {
            isActive = true;
            myAnimator.SetBool("show", true);
        }
        SoundManager.Instance.PlaySingle(panicSound, true, 0.6f);
    }

    public void Disactivate(bool immediatelyAndPermanately)
    {
        if(helperTimer != null && !immediatelyAndPermanately)
        {
            myAnimator.SetBool("show", false);
        } else if (helperTimer != null && immediatelyAndPermanately)
        {
            myAnimator.SetBool("show", false);
            myAnimator.enabled = false;
            foreach(Transform child in transform)
            {
                child.gameObject.SetActive(false);
            }
            isActive = false;
        }

    }

    /// <summary>
    /// Expected to be called from an animation event.
    /// </summary>
    void SetInactive()
    {
        isActive = false;
    }
}
