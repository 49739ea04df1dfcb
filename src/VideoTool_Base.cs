/*
 * Base for video players. Subclasses set _videoFileUrl in Init and call SignalLoopPointReached
 * when playback ends, which raises E_OnLoopPointReached only if something has subscribed.
 */
using UnityEngine;

public abstract class VideoTool_Base : MonoBehaviour
{
	public delegate void OnLoopPointReached();      // Signature of the processing method
	public event OnLoopPointReached E_OnLoopPointReached;   // Event linked with the above delegate


	public string VideoFileUrl { get { return _videoFileUrl; } }

	protected string _videoFileUrl;


	public abstract bool Init(string videoFile, bool alsoPlay = true, bool isLooping = false);
	public abstract bool IsLooping { get; set; }
	public abstract void Play();


	protected void SignalLoopPointReached()
	{
		if (E_OnLoopPointReached != null) E_OnLoopPointReached();
	}
}
