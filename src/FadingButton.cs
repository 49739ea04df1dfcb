/*
 * Extends StandardButton with label and image faders, moving the object to layer 10 while active
 * and to layer 5 while inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FadingButton : StandardButton
{
    [Header("Fading setup")]
    public FaderUITMText myLabel;
    public FaderUIImage myImage;
    public bool fadeInOnStart;
    public bool isActiveOnStart;
    public float fadeInTime = 3f; //in seconds
    public float fadeOutTime = 0.6f; //in seconds

    override public void Start()
    {
        base.Start();
        if (fadeInOnStart)
        {
            SetButtonActive(true);
        }
        // Runs after any fade-in, so with fadeInOnStart set and isActiveOnStart clear, the button
        // fades in yet stays on layer 5.
        if (!isActiveOnStart)
        {
            gameObject.layer = 5;
        }
    }

    public void SetButtonActive(bool isActive)
    {
        if (isActive)
        {
            gameObject.layer = 10;

            if (myLabel != null)
            {
                myLabel.FadeIn(fadeInTime);
            }

            if (myImage != null)
            {
                myImage.FadeIn(fadeInTime);
            }
        }
        //if not active, change layers to non clickable and fade out
        else if (!isActive)
        {
            StartCoroutine(SetButtonInactive());
        }
    }

    IEnumerator SetButtonInactive()
    {
        // Deactivation waits for the end of the frame, so code later in the same frame still sees
        // the active layer. It also wins over a SetButtonActive(true) made later in that frame.
        yield return new WaitForEndOfFrame();
        gameObject.layer = 5;

        if (myLabel != null)
        {
            myLabel.FadeOut(fadeOutTime);
        }

        if (myImage != null)
        {
            myImage.FadeOut(fadeOutTime);
        }
    }
}
