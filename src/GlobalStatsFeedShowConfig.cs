using UnityEngine;


/// <summary>
/// Timing settings and the stats data for one stats-feed entry.
/// </summary>
public class GlobalStatsFeedShowConfig
{
	private GlobalStatsData _statsData;

	public GlobalStatsFeedShowConfig(int infoType, GlobalStatsData statsData, float fadeInTime, float showTextTime, float fadeOutTime)
	{
		InfoType = infoType;
		_statsData = statsData;
		FadeInTime = fadeInTime;
		ShowTextTime = showTextTime;
		FadeOutTime = fadeOutTime;
	}

	public int InfoType { get; private set; }
	public float FadeInTime { get; private set; }
	public float ShowTextTime { get; private set; }
	public float FadeOutTime { get; private set; }


	/// <summary>
	/// Type 0 is the share of bombs defused, which hardly moves; types 1 to 4 are the counters.
	/// </summary>
	public string TextToShow()
	{
		switch (InfoType)
		{
			case 0:
				return Mathf.FloorToInt(100f * _statsData.Defused / Mathf.Max(1, _statsData.Defused + _statsData.Exploded)) + "% of bombs defused worldwide";
			case 1:
				return _statsData.Casulties + " civilian casualties worldwide";
			case 2:
				return _statsData.Saved + " civilians saved worldwide";
			case 3:
				return _statsData.Exploded + " bombs exploded worldwide";
			default:
				return _statsData.Defused + " bombs defused worldwide";
		}
	}

}
