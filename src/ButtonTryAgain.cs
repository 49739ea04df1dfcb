/*
 * Handles the try-again button. It counts one more game start, reports it to analytics where the
 * platform supports that, then loads either the full-version info scene or the loading scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonTryAgain : MonoBehaviour
{
	void ActionTriggered()
	{
	    SendAnalyticsData();

        // The info scene appears only in the free-with-review unlock state, while the full version
        // has not yet been proposed and no review was just requested. Otherwise the review flag is
        // cleared.
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FreeWithReview && !PersistentData.GetBool("fullProposed", false) && !AppState.Instance.reviewJustAskedFor)
		{
			AppState.Instance.fullInfoBackScene = FullInfoBackScene.LoadingScene;
			LevelManager.Instance.LoadLevel("01i_AboutFull");
		}
		else
		{
			AppState.Instance.reviewJustAskedFor = false;
			LevelManager.Instance.LoadLevel("01h_LoadingScene");
		}
	}

    private void SendAnalyticsData()
    {
        int gamesStarted = PrefsManager.GetTotalGamesStartedCount();
        gamesStarted++;
        PrefsManager.SetTotalGamesStartedCount(gamesStarted);

        // The stored counter is raised before this check, so it grows even where analytics are
        // unsupported.
        if (!Platform.SupportsUnityAnalytics)
        {
            return;
        }

        IDictionary<string, object> dno = new Dictionary<string, object>();
        dno.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
        dno.Add("gameNumber", gamesStarted);
        GameStats.SendCustomEvent("gameStarted", dno);
    }
}
