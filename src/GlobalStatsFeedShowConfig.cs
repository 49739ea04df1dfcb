using UnityEngine;


/// <summary>
/// Timing settings for one stats-feed entry; the stats data passed to the constructor is not kept.
/// </summary>
public class GlobalStatsFeedShowConfig
{
	public GlobalStatsFeedShowConfig(int infoType, GlobalStatsData statsData, float fadeInTime, float showTextTime, float fadeOutTime)
	{
		InfoType = infoType;
		FadeInTime = fadeInTime;
		ShowTextTime = showTextTime;
		FadeOutTime = fadeOutTime;
	}

	public int InfoType { get; private set; }
	public float FadeInTime { get; private set; }
	public float ShowTextTime { get; private set; }
	public float FadeOutTime { get; private set; }


	/// <summary>
	/// Returns a fixed placeholder string whatever the info type.
	/// </summary>
	public string TextToShow()
	{
		return "unimplemented!";
	}

}
