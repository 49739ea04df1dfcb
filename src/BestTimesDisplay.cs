/*
 * Fills three menu labels with stored best times when the component starts, one per difficulty,
 * formatting each as minutes, seconds and milliseconds or showing a dash placeholder when none is
 * stored.
 */
using System;
using UnityEngine;

public class BestTimesDisplay : MonoBehaviour
{
	public MenuElementDecipher normalBestTime;
	public MenuElementDecipher challangeBestTime;
	public MenuElementDecipher expertBestTime;

	private void Start()
	{
		ShowBestTimes();
	}

	private void ShowBestTimes()
	{
		normalBestTime.ApplyCustomText(FormatBestTime(TimeDifficulty.Beginner));
		challangeBestTime.ApplyCustomText(FormatBestTime(TimeDifficulty.Normal));
		expertBestTime.ApplyCustomText(FormatBestTime(TimeDifficulty.Expert));
	}

	private string FormatBestTime(TimeDifficulty difficulty)
	{
		float seconds = PrefsManager.GetBestTime(difficulty);
		string result;

		// A stored value of zero counts as no time. Example: 83.5 seconds gives 01:23.500, and
		// 3700 seconds gives 01:40.000 because t.Minutes leaves out whole hours.
		if (seconds != 0f)
		{
			TimeSpan t = TimeSpan.FromSeconds(seconds);
			result = string.Format("{0:D2}:{1:D2}.{2:D3}", t.Minutes, t.Seconds, t.Milliseconds);
		}
		else
		{
			result = " — — — — — —";
		}

		return result;
	}
}
