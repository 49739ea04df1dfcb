/*
 * Offers main menu or try again after a win. Both paths clear AppState.reviewJustAskedFor, so the
 * flag set by RateNoRewardScene affects only the next try-again choice.
 */
using UnityEngine;
using FenteTor.UI;
using FenteTor.GameInput;
using I2.Loc;

public class WinSecondaryScene : SceneManagerBase
{
	[SerializeField] S2D_Button _mainMenuButton;
	[SerializeField] S2D_Button _tryAgainButton;

	protected override void Start()
	{
		_mainMenuButton.E_ActionTriggered += OnMainMenuClicked;
		_tryAgainButton.E_ActionTriggered += OnTryAgainClicked;

		base.Start();
	}

	void OnTryAgainClicked(S2D_Clickable clicked)
	{
		SendAnalyticsData();
		// The full-version page is shown only when the unlock state is FreeWithReview, it has not
		// been proposed yet and no review prompt has just run; otherwise the game loads straight
		// away.
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeWithReview &&
			!PersistentData.GetBool("fullProposed", false) &&
			!AppState.Instance.reviewJustAskedFor)
		{
			AppState.Instance.fullInfoBackScene = FullInfoBackScene.LoadingScene;
			AppState.Instance.reviewJustAskedFor = false;
			LevelManager.Instance.LoadLevel("01i_AboutFull");
		}
		else
		{
			AppState.Instance.reviewJustAskedFor = false;
			LevelManager.Instance.LoadLevel("01h_LoadingScene");
		}
	}

	void OnMainMenuClicked(S2D_Clickable clicked)
	{
		AppState.Instance.reviewJustAskedFor = false;
		LevelManager.Instance.LoadLevel("01a_Start");
	}

	void SendAnalyticsData()
	{
		int gamesPlayed = PrefsManager.GetTotalGamesStartedCount();
		// The started count rises even when analytics is unsupported; e.g. a stored 4 is saved and
		// sent as gameNumber 5.
		gamesPlayed++;
		PrefsManager.SetTotalGamesStartedCount(gamesPlayed);

		if (!Platform.SupportsUnityAnalytics)
		{
			return;
		}

		var data = new System.Collections.Generic.Dictionary<string, object>();
		data.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
		data.Add("gameNumber", gamesPlayed);
		GameStats.SendCustomEvent("gameStarted", data);
	}
}
