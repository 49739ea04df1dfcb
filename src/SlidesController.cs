/*
 * Steps through a list of slide animators with left and right arrows, clamping at the first and
 * last slide. It plays Show on the new slide and IdleOff on the previous one. When the tutorial
 * has not been viewed, the close button is hidden and a forced-view event is sent.
 */
using System.Collections.Generic;
using FenteTor.UI;
using UnityEngine;

public class SlidesController : MonoBehaviour {

	public S2D_Button leftArrow;
	public S2D_Button rightArrow;
	public GameObject closingButton;

	[SerializeField]
	private List<Animator> _slideAnimators;
	private int _currentSlideIndex = 0;

	private Animator _oldSlideAnimator = null;

	void Start () 
	{
		if(!PersistentData.GetBool("tutorialViewed", false))
		{
			DisableClosingOption();
			GameStats.SendCustomEvent("howToPlayForcedOnUser");
		}
		else
		{
			GameStats.SendCustomEvent("howToPlayOpenedByUser");
		}
		DisplaySlide(_currentSlideIndex);
	}

	void DisableClosingOption()
	{
		closingButton.SetActive(false);
	}

	void EnableClosingOption()
	{
		closingButton.SetActive(true);
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			// Regaining application focus while on the second-to-last slide moves forward one
			// slide.
			if(_currentSlideIndex == _slideAnimators.Count - 2)
			{
				ArrowClicked(true);
			}
		}
	}

	public void ArrowClicked(bool wasRight)
	{
		if(wasRight)
		{
			_currentSlideIndex++;
			// Example with four slides: going right from index 3 gives 4, which is clamped back to
			// 3, so the last slide just plays Show again.
			if(_currentSlideIndex >= _slideAnimators.Count)
				_currentSlideIndex = _slideAnimators.Count -1;
		}
		else
		{
			_currentSlideIndex--;
			if(_currentSlideIndex < 0)
				_currentSlideIndex = 0;
		}

		DisplaySlide(_currentSlideIndex);
		CheckArrowsConditions();
	}


	void DisplaySlide(int slideIndex)
	{
		// On the first call there is no previous animator, so only Show plays.
		if(_oldSlideAnimator != null)
		{
			_oldSlideAnimator.Play("IdleOff");
		}
		_slideAnimators[slideIndex].Play("Show");

		_oldSlideAnimator = _slideAnimators[slideIndex];
	}
		

	void CheckArrowsConditions()
	{

	}


}
