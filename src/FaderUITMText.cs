/*
 * Fades a TextMeshPro text's alpha in and out through per-frame coroutines, leaving its colour
 * channels untouched. The alpha captured at Start, or given by a custom colour, is the full level
 * that fade-ins aim for. Each fade call stops any fade still running, so two never fight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FaderUITMText : MonoBehaviour
{
    public bool startsVisible;
    private TextMeshProUGUI myText;
    private Color targetColor = Color.magenta;
    
    // Use this for initialization
    void Start ()
    {
        myText = GetComponent<TextMeshProUGUI>();
        targetColor = myText.color;

        if (!startsVisible)
        {
            // The target colour was read first, so hiding here does not lower the alpha that
            // fade-ins return to.
            myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, 0);
        }
    }

    //FADE IN---------------------------------------------------------------------------------------------------------
    public void FadeIn(float fadeTime, float targetAlfaModifier = 1)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = GetComponent<TextMeshProUGUI>();
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myText.color;
        }
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    /// <summary>
    /// Only customColor's alpha is used, as the fade target; the text keeps its own RGB, and the
    /// new target stays in place for later fade calls.
    /// </summary>
    public void FadeIn(float fadeTime, Color customColor, float targetAlfaModifier = 1)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = GetComponent<TextMeshProUGUI>();
        }
        targetColor = customColor;
        StartCoroutine(FadeInCoroutine(fadeTime, targetAlfaModifier));
    }

    /// <summary>
    /// Each frame adds deltaTime / fadeTime to alpha. With fadeTime 2, a fade from 0 to a target of
    /// 0.8 takes about 1.6 seconds, and then alpha is set exactly to the target.
    /// </summary>
    IEnumerator FadeInCoroutine(float fadeTime, float targetAlfaModifier)
    {
        while (myText.color.a < targetColor.a * targetAlfaModifier)
        {
            Color myColor = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a);
            myColor.a += ((1 / fadeTime) * Time.deltaTime);
            myText.color = myColor;
            yield return null;
        }
        myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, targetColor.a * targetAlfaModifier);
    }

    //FADE OUT---------------------------------------------------------------------------------------------------------
    public void FadeOut(float fadeTime, float targetAlfa = 0)
    {
        StopAllCoroutines();
        if (myText == null)
        {
            myText = GetComponent<TextMeshProUGUI>();
        }
        if (targetColor == Color.magenta)
        {
            targetColor = myText.color;
        }
        StartCoroutine(FadeOutCoroutine(fadeTime, targetAlfa));
    }

    /// <summary>
    /// targetAlfa is an absolute alpha, not a multiplier: FadeOut(1, 0.5) on alpha 1 stops at 0.5
    /// after about half a second.
    /// </summary>
    IEnumerator FadeOutCoroutine(float fadeTime, float targetAlfa)
    {
        while (myText.color.a > targetAlfa)
        {
            Color myColor = new Color(myText.color.r, myText.color.g, myText.color.b, myText.color.a);
            myColor.a -= ((1 / fadeTime) * Time.deltaTime);
            myText.color = myColor;
            yield return null;
        }
        myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, targetAlfa);
    }
}
