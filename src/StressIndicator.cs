/*
 * Shows a heart icon whose pulse speeds up as DistractionEffects reports more stress. The icon
 * starts transparent. ShowHeartIcon fades it in over 12 seconds and starts an endless loop. Each
 * beat the loop triggers the normal pulse, adds a delayed special pulse with a heartbeat sound
 * when isSepcialPulseOn is set, and recomputes the wait from CurrentStress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StressIndicator : MonoBehaviour
{
    public Image heartIcon;
    public Animator normalPulseAnim;
    public Animator specialPulseAnim;

    public AudioClip heartBeatSound;

    public bool isSepcialPulseOn;

    DistractionEffects distractionEffects;

    float currentPulseInterval;


    private void Start()
    {
        distractionEffects = FindObjectOfType<DistractionEffects>();
        HideHeartIcon();
    }

    private void HideHeartIcon()
    {
        heartIcon.color = new Color(heartIcon.color.r, heartIcon.color.g, heartIcon.color.b, 0.0f);
    }

    public void ShowHeartIcon()
    {
        float heartFadeDuration = 12f;
        // Each call starts a further fade and pulse loop alongside any that are already running.
        StartCoroutine(HeartFadeIn(heartFadeDuration));
        EstablishPulseInterval();
        StartCoroutine(KeepPulsing());
    }

    IEnumerator KeepPulsing()
    {
        while (true)
        {
            yield return new WaitForSeconds(currentPulseInterval);
            normalPulseAnim.SetTrigger("pulseOnce");
            if (isSepcialPulseOn)
            {
                StartCoroutine(SpecialPulseDelayed());
            }
            EstablishPulseInterval();
        }
    }

    private void EstablishPulseInterval()
    {
        // Stress 0 gives 0.75 s between beats and stress 1 gives 0.3 s. Lerp clamps its input, so
        // 0.5 gives 0.525 s.
        currentPulseInterval = Mathf.Lerp(0.75f, 0.3f, distractionEffects.CurrentStress);        
    }

    IEnumerator SpecialPulseDelayed()
    {
        float delay = 0.3f;
        yield return new WaitForSeconds(delay);
        specialPulseAnim.SetTrigger("pulseOnce");

        SoundManager.Instance.PlaySingle(heartBeatSound, true, 2f);
    }

    IEnumerator HeartFadeIn(float fadeDuration)
    {
        while(heartIcon.color.a < 1f)
        {
            Color c = heartIcon.color;
            // Alpha rises by 1/fadeDuration per second, so with 12 the fade takes about 12 s. The
            // last step may push alpha past 1, which ends the loop.
            c.a += (1/fadeDuration) * Time.deltaTime;
            heartIcon.color = c;
            yield return null;
        }
    }

}
