using UnityEngine;
using System.Collections;

public class VideoTool_Switch : VideoTool_Base
{
	bool _isPlaying;

	void OnMovieEvent(int FMVevent)
	{
	}

	public override bool Init(string videoFile, bool alsoPlay = true, bool isLooping = false)
	{
		if (alsoPlay) Play();

		return false;
	}

	/// <summary>
	/// Looping is not offered here: the getter always returns false and setting it has no effect.
	/// </summary>
	public override bool IsLooping
	{
		get { return false; }
		set { }
	}


	public override void Play()
	{
		StartCoroutine(CoR_PlayVideo());
	}

	IEnumerator CoR_PlayVideo()
	{
		// give environment graphics time to initiated. Not waiting can crash nintendo switch game...	
		yield return new WaitForEndOfFrame();
		// Half a second of real time after the frame ends, independent of timeScale.
		yield return new WaitForSecondsRealtime(0.5f);
	}
}
