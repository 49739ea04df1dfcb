/*
 * Runs the lose screen's timed reveal as one coroutine. It fades in the quote and then the author,
 * moves the quote up and shows the newspaper, plays the lose music, and finally shows both buttons
 * and resets focus navigation. The four pauses between these steps come from intervals in order,
 * so the array needs at least four entries. SkipAnimations stops the coroutine and applies every
 * step at once with faster fades. The loseMusicWasPlayed flag keeps the music from restarting when
 * a skip comes after the music step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenteTor.UI;

public class LoseEffects : MonoBehaviour
{
    public AudioClip loseMusic;

    public FaderUITMText quoteText;
    public FaderUITMText quoteAuthor;
    public Animator quoteAnimator;
    public LoseNeewsfeed loseNeewsfeed;

    [SerializeField] S2D_Button _tryAgainButton;
    [SerializeField] S2D_Button _backToMainButton;

    public float[] intervals;

    bool loseMusicWasPlayed;

    void Start()
    {
        StartCoroutine(ShowSequence());
    }

    IEnumerator ShowSequence()
    {
        yield return null;

        quoteText.FadeIn(5, 1);

        // Indexes 0 to 3 are each used once, one per pause.
        yield return new WaitForSeconds(intervals[0]);

        quoteAuthor.FadeIn(5, 1);

        yield return new WaitForSeconds(intervals[1]);

        quoteAnimator.SetTrigger("moveUp");
        
        loseNeewsfeed.ShowNewspaper();
        
        yield return new WaitForSeconds(intervals[2]);

        PlayLoseMusic();

        yield return new WaitForSeconds(intervals[3]);

        _tryAgainButton.Show(0f);
        _backToMainButton.Show(0f);
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(1f, true);
    }
    
    public void SkipAnimations()
    {

        StopAllCoroutines();

        quoteText.FadeIn(2, 1);
        quoteAuthor.FadeIn(2, 1);
        quoteAnimator.SetTrigger("moveUp");
        loseNeewsfeed.ShowNewspaper();
        _tryAgainButton.Show(0f);
        _backToMainButton.Show(0f);
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(1f, true);

        PlayLoseMusic();
    }

    void PlayLoseMusic()
    {
        if (!loseMusicWasPlayed)
        {
            SoundManager.Instance.PlayMusic(loseMusic, 1f, false);
            loseMusicWasPlayed = true;
        }
    }
}
