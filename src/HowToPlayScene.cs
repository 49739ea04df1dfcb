/*
 * Runs the how-to-play slideshow. Slides in _slides show one at a time, and the arrows, the
 * Activate button and left/right repeated movement all step the same index and call
 * ShowCurrentSlide. In Start, the persisted tutorialViewed flag decides whether the user can go
 * back and which slides remain. Both play buttons mark the tutorial viewed. They then either load
 * a scene directly or set AppState's target scene and go through the loading scene, which loads
 * that target afterwards.
 */
#region Using Directives

using System.Collections.Generic;
using FenteTor.GameInput;
using FenteTor.UI;
using UnityEngine;

#endregion

public class HowToPlayScene : SceneManagerBase, IRepeatedMovementListener
{
	#region Serialized Variables

	[SerializeField]
	private S2D_Button _leftArrow = null;

	[SerializeField]
	private S2D_Button _rightArrow = null;

	[SerializeField]
	private S2D_Button _playAsHeroButton = null;

	[SerializeField]
	private S2D_Button _playAsExpertButton = null;

	[SerializeField]
	private List<HTPSlide> _slides = null;

	#endregion

	#region Private Variables

	/// <summary>
	/// Index into _slides of the visible slide. It stays within 0.._slides.Count - 1 because both
	/// arrow handlers check the bounds before stepping.
	/// </summary>
	private int _currentSlideIndex;

	/// <summary>
	/// The slide shown last, hidden before the next one shows. It is null until the first
	/// ShowCurrentSlide, so nothing is hidden then.
	/// </summary>
	private HTPSlide _previousSlide;

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets or sets a value indicating whether the slide changing event be handled.
	/// </summary>
	public bool SlideChangingDisabled { get; set; }

	#endregion
	#region Unity Events

	protected override void Start()
	{
		// On a first visit, back is disabled and hidden, so the only way out is a play button.
		if (!PersistentData.GetBool("tutorialViewed"))
		{
			_backButton.GetComponent<NonFocusableElement>().Disable();
			_backActionAvailable = false;
			_backButton.gameObject.SetActive(false);
			GameStats.SendCustomEvent("howToPlayForcedOnUser");
		}
		else
		{
			GameStats.SendCustomEvent("howToPlayOpenedByUser");
			// Returning users skip the slide at index 3, which is deactivated and removed, so the
			// list needs at least four entries. With five slides, indexes 0–4 become 0–3 and the
			// right arrow stops at 3.
			_slides[3].gameObject.SetActive(false);
			_slides.RemoveAt(3);
		}

		_leftArrow.E_ActionTriggered += OnLeftArrowClicked;
		_rightArrow.E_ActionTriggered += OnRightArrowClicked;
		_playAsHeroButton.E_ActionTriggered += OnPlayAsHeroButtonClicked;
		_playAsExpertButton.E_ActionTriggered += OnPlayAsExpertButtonClicked;

		ShowCurrentSlide();
		base.Start();
	}

	public void OnRightArrowClicked(S2D_Clickable clicked)
	{
		if (_currentSlideIndex < _slides.Count - 1)
		{
			_currentSlideIndex++;
			ShowCurrentSlide();
		}
	}

	public void OnLeftArrowClicked(S2D_Clickable clicked)
	{
		if (_currentSlideIndex > 0)
		{
			_currentSlideIndex--;
			ShowCurrentSlide();
		}
	}

	private void OnPlayAsHeroButtonClicked(S2D_Clickable clicked)
	{
		if (!PersistentData.GetBool("tutorialViewed"))
		{
			GameStats.SendCustomEvent("howToPlayFinished");
			PersistentData.SetBool("tutorialViewed", true);
		}

		// Starts a game directly in review-unlock mode, or when no game has ever been counted.
		// ForceStartFirstGame raises that count, so later visits in other unlock modes go to the
		// start scene instead.
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeWithReview || PrefsManager.GetTotalGamesStartedCount() <= 0)
		{
			ForceStartFirstGame();
		}
		else
		{
			LevelManager.Instance.LoadLevel("01a_Start");
		}
	}

	private void OnPlayAsExpertButtonClicked(S2D_Clickable clicked)
	{
		if (!PersistentData.GetBool("tutorialViewed"))
		{
			GameStats.SendCustomEvent("howToPlayFinished");
			PersistentData.SetBool("tutorialViewed", true);
		}

		GameStats.SendCustomEvent("inGameManualOpened");

		AppState.Instance.sceneToLoad = "02d_ExpertManual";
		MenuBackgroundSketches sketches = FindObjectOfType<MenuBackgroundSketches>();
		if (sketches != null)
		{
			Destroy(sketches.gameObject);
		}

		LevelManager.Instance.LoadLevel("01h_LoadingScene");
	}
	#endregion

	#region IGameInputListener

	public override void OnGameButtonDown(GameButton clicked,
		S2D_GameButtonTriggerer triggerer)
	{
		// Activate advances the slide, then still passes on to the base handler.
		if (clicked == GameButton.Activate)
		{
			this.OnRightArrowClicked(null);
		}

		base.OnGameButtonDown(clicked, triggerer);
	}
	#endregion

	private void ShowCurrentSlide()
	{
		if (_previousSlide != null)
		{
			_previousSlide.HideSlide();
		}

		_slides[_currentSlideIndex].ShowSlide();
		_previousSlide = _slides[_currentSlideIndex];

		CheckArrowsAvailability();
	}

	/// <summary>
	/// Hides an arrow at its end of the list, and shows it again only when the index is inside the
	/// range and the arrow reports disabled, so a visible arrow is not re-shown. With three slides,
	/// index 0 hides the left arrow and index 2 hides the right.
	/// </summary>
	private void CheckArrowsAvailability()
	{
		if (_currentSlideIndex <= 0)
		{
			_leftArrow.Hide();
		}

		if (_currentSlideIndex >= _slides.Count - 1)
		{
			_rightArrow.Hide();
		}

		if (_currentSlideIndex > 0 && _leftArrow.IsDisabled)
		{
			_leftArrow.Show();
		}

		if (_currentSlideIndex < _slides.Count - 1 && _rightArrow.IsDisabled)
		{
			_rightArrow.Show();
		}
	}

	#region Irregular

	public void OnRepeatedMovement(Vector2 repeatedMovement, S2D_RepeatedMovementTriggerer triggerer)
	{
		// Left and right movement only changes slides in focus based navigation.
		if (MenuNavigation.I.CurrentMode != NavigationMode.FocusBased)
		{
			return;
		}

		// Lets other code pause slide changes from repeated movement; arrow clicks and Activate
		// still change slides.
		if (SlideChangingDisabled)
		{
			return;
		}

		if (repeatedMovement.ToHeading() == InputHeading.Right)
		{
			this.OnRightArrowClicked(null);
		}
		else if (repeatedMovement.ToHeading() == InputHeading.Left)
		{
			this.OnLeftArrowClicked(null);
		}
	}

	/// <summary>
	/// Always uses beginner time difficulty. Review-unlock mode starts a ranked beginner game, and
	/// other modes start an unranked tutorial game. The loading scene then loads 02a_MainBeginner
	/// from AppState.
	/// </summary>
	private void ForceStartFirstGame()
	{
		AppState.Instance.currentTimeDifficulty = TimeDifficulty.Beginner;
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeWithReview)
		{
			AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Beginner;
			AppState.Instance.isRankedGame = true;
		}
		else
		{
			AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Tutorial;
			AppState.Instance.isRankedGame = false;
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty);
		}

		if (Debug.isDebugBuild)
		{
			Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty);
		}

		AppState.Instance.sceneToLoad = "02a_MainBeginner";
		SendAnalyticsData();

		MenuBackgroundSketches sketches = FindObjectOfType<MenuBackgroundSketches>();
		if (sketches != null)
		{
			Destroy(sketches.gameObject);
		}

		LevelManager.Instance.LoadLevel("01h_LoadingScene");
	}

	private void SendAnalyticsData()
	{
		int gamesStartedCount = PrefsManager.GetTotalGamesStartedCount();
		// The games-started count rises before the analytics check, so it grows even on platforms
		// without analytics. The new value is reported as gameNumber.
		gamesStartedCount = gamesStartedCount + 1;
		PrefsManager.SetTotalGamesStartedCount(gamesStartedCount);

		if (!Platform.SupportsUnityAnalytics)
		{
			return;
		}

		IDictionary<string, object> details = new Dictionary<string, object>();
		details.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
		details.Add("gameNumber", gamesStartedCount);
		GameStats.SendCustomEvent("gameStarted", details);
	}

	#endregion
}
