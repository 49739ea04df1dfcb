/*
 * Shows the last defuse time on the win screen. In ranked games it also saves a new best time for
 * the current time difficulty and reveals the new-best sign. ReportToGameCenter maps the
 * difficulty to a leaderboard ID and reports the raw lastDefuseTime in seconds through
 * SocialManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinDefuseTimeDisplay : MonoBehaviour
{
    public MenuElementDecipher timeValue;
    public GameObject newBestSign;

    private void Start()
    {
        newBestSign.SetActive(false);
        DispalyTime();
        if(AppState.Instance.isRankedGame)
        {
            StartCoroutine(CheckNewBest());
        }
    }

    private void DispalyTime()
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(AppState.Instance.lastDefuseTime);
        // Minutes is only the minute component, so hours are dropped. For example, 3725.5 s is
        // shown as 02:05.500.
        string answer = string.Format("{0:D2}:{1:D2}.{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
        timeValue.ApplyCustomText(answer);
    }

    IEnumerator CheckNewBest()
    {
        float previous = PrefsManager.GetBestTime(AppState.Instance.currentTimeDifficulty);
        // A stored 0 counts as no best yet, so the first ranked win always sets it. A time equal
        // to the best is not a new best.
        if (previous > AppState.Instance.lastDefuseTime || previous == 0)
        {
            PrefsManager.SetBestTime(AppState.Instance.currentTimeDifficulty, AppState.Instance.lastDefuseTime);
            if (Debug.isDebugBuild) Debug.Log("New best time for difficulty  " + AppState.Instance.currentTimeDifficulty.ToString() + " set to: " + PrefsManager.GetBestTime(AppState.Instance.currentTimeDifficulty));
            // The best time is saved right away; only the sign waits 1.5 s.
            yield return new WaitForSeconds(1.5f);
            newBestSign.SetActive(true);
        }
        else
        {
            newBestSign.SetActive(false);
            if (Debug.isDebugBuild) Debug.Log("Defuse time for difficulty " + AppState.Instance.currentTimeDifficulty.ToString() + " is worse than previous");
        }
    }

    void ReportToGameCenter()
    {
        // Normal maps to the "Challange" leaderboard, and Expert and any other difficulty share
        // the Expert one.
        string leaderboardID;
        if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Beginner)
        {
            leaderboardID = "com.teltalix.ThemBombs.bestTimesNormal"; // the beginner mode uses the old normal IDs
        }
        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Normal)
        {
            leaderboardID = "com.teltalix.ThemBombs.bestTimesChallange";
        }
        else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Expert)
        {
            leaderboardID = "com.teltalix.ThemBombs.bestTimesExpert";
        } else {
            leaderboardID = "com.teltalix.ThemBombs.bestTimesExpert";
        }
        SocialManager.Instance.ReportNewTime(leaderboardID, AppState.Instance.lastDefuseTime);
    }
}
