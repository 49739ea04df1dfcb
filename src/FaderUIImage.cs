/*
 * Fades an Image or RawImage in and out by stepping its alpha each frame in a coroutine, leaving
 * the colour channels unchanged. The colour found at Start, or at the first fade call, sets the
 * full alpha that fade-ins aim for. Starting a new fade stops the one already running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FaderUIImage : MonoBehaviour
{
    public bool startsVisible;
    public bool fadeInOnStart = false;
    private MaskableGraphic myImage;
    /// <summary>
    /// Magenta marks that no target colour has been captured yet; the fade methods capture the
    /// current colour while they still see it.
    /// </summary>
    private Color targetColor = Color.magenta;

    // Use this for initialization
    void Start()
    {
        myImage = GetComponent<Image>();

        if (myImage == null)
        {
            myImage = GetComponent<RawImage>();
        }

        // The colour is captured before hiding, so a later FadeIn returns to the original alpha
        // rather than to zero.
        targetColor = myImage.color;

        if (!startsVisible)
        {
            myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, 0);
        }

        if (fadeInOnStart)
        {
            FadeIn(3);
        }
    }

    //FADE IN---------------------------------------------------------------------------------------------------------
    public void FadeIn(float fadeTime, float targetAlfaModifier = 1)
    {
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }

        if (targetColor == Color.magenta)
        {
            targetColor = myImage.color;
        }

        StopAllCoroutines();
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    /// <summary>
    /// Alpha rises by deltaTime / fadeTime per frame, so a full 0 to 1 change lasts fadeTime
    /// seconds. With fadeTime 3 and a target of 1 times 0.8, a hidden image reaches 0.8 after about
    /// 2.4 seconds, and the last line snaps off any overshoot.
    /// </summary>
    IEnumerator FadeInCoroutine(float fadeTime, float targetAlfaModifier)
    {
        while (myImage.color.a < targetColor.a * targetAlfaModifier)
        {
            Color myColor = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);
            myColor.a += ((1 / fadeTime) * Time.deltaTime);
            myImage.color = myColor;
            yield return null;
        }
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, targetColor.a * targetAlfaModifier);
    }

    //FADE OUT---------------------------------------------------------------------------------------------------------
    public void FadeOut(float fadeTime, float targetAlfa = 0)
    {
        if (myImage == null)
        {
            myImage = GetComponent<Image>();
        }

        if (targetColor == Color.magenta)
        {
            targetColor = myImage.color;
        }

        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine(fadeTime, targetAlfa));
    }

    IEnumerator FadeOutCoroutine(float fadeTime, float targetAlfa)
    {
        while (myImage.color.a > targetAlfa)
        {
            Color myColor = new Color(myImage.color.r, myImage.color.g, myImage.color.b, myImage.color.a);
            myColor.a -= ((1 / fadeTime) * Time.deltaTime);
            myImage.color = myColor;
            yield return null;
        }
        myImage.color = new Color(myImage.color.r, myImage.color.g, myImage.color.b, targetAlfa);
    }
}
