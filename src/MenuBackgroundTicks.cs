/*
 * Plays menu music and a ticking sound from one object kept across scenes, and starts a countdown
 * timer in step with the ticks. Start takes the music source's volume as the fade baseline and, if
 * enabled, starts the music four seconds later. SyncTimerToAudio and FadeOutTicks each end by
 * stopping every coroutine and destroying the object, which also cuts off any music fade.
 */
using UnityEngine;
using System.Collections;

public class MenuBackgroundTicks : MonoBehaviour {

    public AudioSource ticksAudioSource;
    public AudioSource musicAudioSource;

    [SerializeField]
    private bool _playMusicOnStart;

    public static MenuBackgroundTicks Instance;

    CountDownTimer timer;

    public float startingVolume = 0.5f;
    public float currentVolume = 0.5f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        startingVolume = musicAudioSource.volume;
        currentVolume = startingVolume;
        if (!musicAudioSource.isPlaying && _playMusicOnStart)
        {
            musicAudioSource.PlayDelayed(4);
        }
    }

    public void FadeOutMusic(float fadeOutTime)
    {
        StartCoroutine(FadeOut(fadeOutTime));
    }

    IEnumerator FadeOut(float time)
    {
        while (currentVolume > 0)
        {
            // Volume falls by 1/time per second, so from 0.5 with a time of 2 it reaches zero
            // after about 1 second.
            currentVolume -= ((1 / time) * Time.deltaTime);
            musicAudioSource.volume = currentVolume;
            yield return null;
        }

        currentVolume = 0;
        musicAudioSource.Stop();
    }

    public void FadeOutTicks(float delay = 3)
    {
        StartCoroutine(CoR_FadeOutTicks(delay));
    }

    private IEnumerator CoR_FadeOutTicks(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The ticks fade from 0.8 at 0.1 per second, taking about 8 seconds after the delay,
        // whatever the source's earlier volume was.
        float volume = 0.8f;
        while (volume > 0)
        {
            volume -= (0.1f * Time.deltaTime);
            ticksAudioSource.volume = volume;
            yield return null;
        }
        ticksAudioSource.Stop();
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public void SyncTimerToAudio(CountDownTimer _timer)
    {
        timer = _timer;
        StartCoroutine(CheckForSecondTick());
    }

    IEnumerator CheckForSecondTick()
    {
        yield return new WaitForSeconds(4);
        // After the 4-second wait, the timer starts on the first frame where the tick clip's
        // playhead lies between samples 44100 and 80000. If the playhead is already past 44100,
        // one more second passes first.
        if (ticksAudioSource.timeSamples > 44100)
        {
            yield return new WaitForSeconds(1);
        }
        while (true)
        {
            if (ticksAudioSource.timeSamples > 44100 && ticksAudioSource.timeSamples < 80000)
            {
                if (timer != null)
                {
                    timer.StartTimer();
                }
                break;
            }
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public float TimeToNearestWeakTick()
    {
        // Gives the seconds left until the tick clip ends: the remaining samples divided by the
        // clip's sample rate.
        float timeLeft = ((float)ticksAudioSource.clip.samples - ticksAudioSource.timeSamples) / ticksAudioSource.clip.frequency;

        return timeLeft;
    }
}
