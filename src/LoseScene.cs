/*
 * Handles the lose screen. Back goes to the start scene; try again counts a new game and routes
 * either through the full-version info screen or straight to the loading scene.
 */
#region Using Directives

using FenteTor.UI;
using UnityEngine;

#endregion

public class LoseScene : SceneManagerBase
{
	#region Serialized Variables

	[SerializeField]
	private S2D_Button _tryAgainButton = null;

	[SerializeField]
	private S2D_Button _backToMainButton = null;

	#endregion

	#region Unity Events

	protected override void Start()
	{
		_tryAgainButton.E_ActionTriggered += OnTryAgainClicked;
		_backToMainButton.E_ActionTriggered += OnBackToMainClicked;

		base.Start();
	}

	private void OnBackToMainClicked(S2D_Clickable clicked)
	{
		LevelManager.Instance.LoadLevel("01a_Start");
	}

	private void OnTryAgainClicked(S2D_Clickable clicked)
	{
		SendAnalyticsData();

		// In review-unlock mode, the full-version screen shows only if it was never proposed and
		// no review prompt came just before. The review scene sets reviewJustAskedFor, and every
		// path here clears it, so the screen is skipped once.
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeWithReview)
		{
			if (!PersistentData.GetBool("fullProposed") && !AppState.Instance.reviewJustAskedFor)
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
		else
		{
			AppState.Instance.reviewJustAskedFor = false;
			LevelManager.Instance.LoadLevel("01h_LoadingScene");
		}
	}

	private void SendAnalyticsData()
	{
		int gamesStartedCount = PrefsManager.GetTotalGamesStartedCount();
		// Increments before the analytics check, so the count rises on every platform.
		gamesStartedCount = gamesStartedCount + 1;
		PrefsManager.SetTotalGamesStartedCount(gamesStartedCount);

		if (!Platform.SupportsUnityAnalytics)
		{
			return;
		}

		System.Collections.Generic.IDictionary<string, object> details = new System.Collections.Generic.Dictionary<string, object>();
		details.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
		details.Add("gameNumber", gamesStartedCount);
		GameStats.SendCustomEvent("gameStarted", details);
	}
	#endregion
}
