/*
 * Shows one global stat message in this object's text. ShowStatFeed fades it in to 80% of the
 * fader's full alpha, holds it, then fades it out. IsShowingText stays true for that whole span,
 * so the displayer skips busy slots. Stats other than type 0 are re-rendered at random intervals
 * while shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;

public class GlobalStatsFeedSlot : MonoBehaviour {

    private TextMeshProUGUI _myText;
    private FaderUITMText _myFader;
    private IEnumerator _currentUpdateTextCoroutine;
    private GlobalStatsFeedShowConfig _currentConfig;

    // Use this for initialization
	void Start ()
	{
	    _myText = GetComponent<TextMeshProUGUI>();
	    _myText.text = string.Empty;
	}

    public void ShowStatFeed(GlobalStatsFeedShowConfig showConfig)
    {
        if (_myText == null)
        {
            _myText = GetComponent<TextMeshProUGUI>();
        }

        if (_myFader == null)
        {
            _myFader = GetComponent<FaderUITMText>();
        }

        StartCoroutine(CoR_TextShow(showConfig));
    }

    public bool IsShowingText { get; private set; }

    private IEnumerator CoR_TextShow(GlobalStatsFeedShowConfig showConfig)
    {
        IsShowingText = true;
        _currentConfig = showConfig;

        _myText.text = _currentConfig.TextToShow();
        // 0.8 scales the fader's captured alpha, so text with alpha 1 peaks at 0.8.
        _myFader.FadeIn(_currentConfig.FadeInTime, 0.8f);

        if (_currentUpdateTextCoroutine != null)
        {
            StopCoroutine(_currentUpdateTextCoroutine);
        }

        if (_currentConfig.InfoType > 0)
        {
            _currentUpdateTextCoroutine = CoR_UpdateTextInIntervals();
            StartCoroutine(_currentUpdateTextCoroutine);
        }

        // Busy time is fade-in plus show plus fade-out: durations of 1.5, 3 and 4 seconds keep the
        // slot busy for 8.5 seconds.
        yield return new WaitForSeconds(_currentConfig.FadeInTime + _currentConfig.ShowTextTime);
        _myFader.FadeOut(_currentConfig.FadeOutTime, 0);
        yield return new WaitForSeconds(_currentConfig.FadeOutTime);

        IsShowingText = false;
    }

    IEnumerator CoR_UpdateTextInIntervals()
    {
        while (IsShowingText)
        {
            // Each refresh waits between 0.1 seconds and the fade-in time. The loop ends on its
            // first wake after IsShowingText turns false.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f,_currentConfig.FadeInTime));

            if (_myText == null)
            {
                _myText = GetComponent<TextMeshProUGUI>();
            }
            if (_myText != null)
            {
                _myText.text = _currentConfig.TextToShow();
            }
        }
    }

    private void UpdateText(string textToSet)
    {
        if (_myText == null)
        {
            _myText = GetComponent<TextMeshProUGUI>();
        }

        _myText.text = textToSet;
    }
}
