/*
 * Plays an intro animation and then a price bubble. Each time the object is enabled, both
 * animators' show flags are reset and a coroutine raises the main sequence's flag after
 * initalDelay seconds. The coroutine then waits until SetPrice has stored a label and
 * SetReadyToShowPrice has been called before raising the bubble's flag. Disabling the object stops
 * that coroutine.
 */
using System.Collections;
using UnityEngine;
using TMPro;


public class AboutFullAnimationControl : MonoBehaviour
{
	public TextMeshProUGUI priceLabel;
	public Animator mainSequenceAnimator;
	public Animator priceBubbleAnimator;
	public float initalDelay = 0.5f;
	public AudioClip[] sounds;

	/// <summary>
	/// Set by SetPrice and never cleared, so a price set before a re-enable still counts.
	/// </summary>
	private bool priceLabelSet;
	private bool clearToShowPrice;

	public void SetPrice(string priceValue)
	{
		priceLabel.text = priceValue;
		priceLabel.ForceMeshUpdate();

		priceLabelSet = true;
	}
	

	void OnEnable()
	{
		clearToShowPrice = false;
		mainSequenceAnimator.SetBool("show", false);
		priceBubbleAnimator.SetBool("show", false);
		StartCoroutine(CheckToShow());
	}

	IEnumerator CheckToShow()
	{
		yield return new WaitForSeconds(initalDelay);
		mainSequenceAnimator.SetBool("show", true);

		while (!priceLabelSet || !clearToShowPrice)
		{
			yield return null;
		}

		priceBubbleAnimator.SetBool("show", true);

	}

	void SetReadyToShowPrice()
	{
		clearToShowPrice = true; 
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void PlaySound(int soundIndex)
	{
		if (sounds == null || soundIndex >= sounds.Length || soundIndex < 0) return;

		if (soundIndex == 0)
			SoundManager.Instance.PlayRandomizedSfx(sounds[soundIndex], 0.7f, 0.9f, true, 0.2f);
		else if (soundIndex == 1)
			SoundManager.Instance.PlayRandomizedSfx(sounds[soundIndex], 0.8f, 1, true, 0.4f);
		else
			SoundManager.Instance.PlayRandomizedSfx(sounds[soundIndex], 0.5f, 0.6f, true, 0.2f);
	}
}
