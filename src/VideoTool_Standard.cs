/*
 * Plays a StreamingAssets movie with Unity's VideoPlayer. Init builds the path and checks the
 * file, then adds a VideoPlayer that renders onto the main camera's near plane and sends its audio
 * through a new AudioSource. Play prepares the clip in a coroutine before playing it, and the
 * player's loop point is passed on as the base class event.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using UnityEngine.Video;


public class VideoTool_Standard : VideoTool_Base
{
	private VideoPlayer _videoPlayer;


	public override bool Init(string videoFile, bool alsoPlay = true, bool isLooping = false)
	{
		_videoFileUrl = Path.Combine(Application.streamingAssetsPath, videoFile);

		// On an Android player the file is not checked, because File.Exists cannot see files
		// packed inside the app archive; Init goes ahead either way.
		if (Platform.Current != PlatformType.Android || Platform.IsEditor)
		{
			if (!File.Exists(_videoFileUrl)) return false;
		}
		else
		{
			if (Debug.isDebugBuild) Debug.Log("[StandardVideoPlayer] Android detected. Assuming there IS a file at: " + _videoFileUrl);
		}

		_videoPlayer = gameObject.AddComponent<VideoPlayer>();
		_videoPlayer.source = VideoSource.Url;
		_videoPlayer.isLooping = isLooping;
		_videoPlayer.aspectRatio = VideoAspectRatio.FitVertically;
		_videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
		_videoPlayer.targetCamera = Camera.main;

		AudioSource audioS = _videoPlayer.gameObject.AddComponent<AudioSource>();
		audioS.playOnAwake = false;
		_videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
		_videoPlayer.controlledAudioTrackCount = 1;
		_videoPlayer.EnableAudioTrack(0, true);
		_videoPlayer.SetTargetAudioSource(0, audioS);

		_videoPlayer.loopPointReached += OnLoopPointSignaled;
		_videoPlayer.url = _videoFileUrl;


		if (Debug.isDebugBuild) Debug.Log("[StandardVideoPlayer] Initialized");
		if (alsoPlay) Play();

		return true;
	}

	void OnLoopPointSignaled(VideoPlayer source)
	{
		if (Debug.isDebugBuild) Debug.Log("[StandardVideoPlayer] Loop point reached");
		SignalLoopPointReached();
	}

	IEnumerator CoR_PlayVideo()
	{
		if (Debug.isDebugBuild) Debug.Log("[StandardVideoPlayer] Playing video at url: " + _videoFileUrl);

		// Prepare is asynchronous, so the coroutine checks isPrepared each frame before calling
		// Play.
		if (!_videoPlayer.isPrepared) _videoPlayer.Prepare();
		while (!_videoPlayer.isPrepared)
		{
			yield return null;
		}
		_videoPlayer.Play();
	}

	public override bool IsLooping
	{
		get { return _videoPlayer != null && _videoPlayer.isLooping; }
		set { if (_videoPlayer != null) _videoPlayer.isLooping = value; }
	}

	public override void Play()
	{
		if (_videoPlayer != null) StartCoroutine(CoR_PlayVideo());
		else Debug.LogError("[StandardVideoPlayer] Cannot play video! Video player is null");
	}
}
