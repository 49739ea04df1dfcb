/*
 * Plays an intro movie, then loads the next scene. Start picks a video tool for the platform; if
 * Init fails, it loads the next scene at once. Otherwise a skip, the movie's end or a timeout each
 * leads to LoadNextScene, either directly or through a fade. The _videoSkipped and
 * _isWaitingForError flags stop any later path from acting once an earlier one has.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashIntro : MonoBehaviour
{
	[Header("Movie setup")]
	[Tooltip("Movie file name with .mp4 extension (eg. 'animated_logo.mp4'). The movie should be put in the StreamingAssets folder")]
	[SerializeField] string _movieFileName;
	[Tooltip("Can the movie be skipped in release builds. They can always be skipped in debug")]
	[SerializeField] bool _allowSkipping = true;
	[Header("Next scene setup")]
	[Tooltip("Name of the next scene to be loaded after playing the intro movie")]
	[SerializeField] string _nextSceneName;
	[Tooltip("Should we use fader at the end of the video")]
	[SerializeField] bool _fadeToNextScene = true;
	[Tooltip("How long after the movie ends should we wait to start fading out")]
	[SerializeField] float _fadeOutDelay = 0.5f;
	[Tooltip("How long should the fading out last")]
	[SerializeField] float _fadeOutTime = 1.0f;
	[Tooltip("In case there is a problem with playing the movie (for whatever reason) we will fallback and load the next scene anyway in this time.Set to slightly more than your video clip time ")]
	[SerializeField] float _errorNextSceneLoadTime = 10f;

	[Header("References")]
	[SerializeField] Image _faderImage;
	[SerializeField] GameObject _switchMovieRenderer;

	private bool _skippingAllowed;
	private VideoTool_Base _videoTool;
	private bool _videoSkipped;
	/// <summary>
	/// Stays true until a skip or the movie's end; while it is true, the timeout guard forces the
	/// scene load.
	/// </summary>
	private bool _isWaitingForError = true;
	
	void Start()
	{
		// - - Cursor visibility off - - 
		if (Platform.IsStandalone)
		{
			Cursor.visible = false;
		}
		// - - Fader color clean up - - 
		if (_faderImage != null)
		{
			Color c = _faderImage.color;
			// Starts fully transparent so that CoR_Fader can ramp alpha from 0 up to 1.
			c.a = 0;
			_faderImage.color = c;
		}


		// - - Platform specific code - -
		if (Platform.Current == PlatformType.Nintendo && !Platform.IsEditor)
		{
			_switchMovieRenderer.SetActive(true);
			_videoTool = Camera.main.gameObject.AddComponent<VideoTool_Switch>();
		}
		else
		{
			// Other platforms, and the editor, get a standard tool on a new game object named
			// VideoPlayer.
			GameObject videoObj = new GameObject("VideoPlayer");
			_switchMovieRenderer.SetActive(false);
			_videoTool = videoObj.AddComponent<VideoTool_Standard>();
		}



		bool success = _videoTool.Init(_movieFileName);

		if (success)
		{
			if (Debug.isDebugBuild) Debug.Log("Intro movie file exists at " + _videoTool.VideoFileUrl);

			_videoTool.E_OnLoopPointReached += OnVideoEndReached;

			// Skipping checker
			if (Debug.isDebugBuild || _allowSkipping) StartCoroutine(CoR_SkipChecker());

			// Error capturing safeguard
			StartCoroutine(CoR_ErrorsChecker());
		}
		else
		{
			if (Debug.isDebugBuild) Debug.LogWarningFormat("Intro movie file DOES NOT exist at {0} | Loading next scene...", _videoTool.VideoFileUrl);
			LoadNextScene();
		}
	}

	IEnumerator CoR_SkipChecker()
	{
		while (true)
		{
			// Android build or any Touch input
			if (Platform.IsTouchOnly || (Platform.Current == PlatformType.Nintendo && !Platform.IsEditor))
			{
				if (Input.touchCount > 0) break;
			}
			else
			{
				if (Input.anyKeyDown) break;
			}

			yield return null;
		}

		// Clearing the wait flag keeps the timeout guard from loading the scene in the middle of
		// the fade.
		_isWaitingForError = false;
		_videoSkipped = true;
		if (Debug.isDebugBuild) Debug.Log("Video skipped");

		if (_fadeToNextScene) StartCoroutine(CoR_Fader());
		else LoadNextScene();
	}

	/// <summary>
	/// Event triggered after the video reaches its end
	/// </summary>
	void OnVideoEndReached()
	{
		if (_videoSkipped) return;
		// Stops the skip checker, so a key pressed during the fade starts no second fade.
		StopAllCoroutines();
		_isWaitingForError = false;
		if (Debug.isDebugBuild) Debug.Log("Video end reached");

		if (_fadeToNextScene) StartCoroutine(CoR_Fader(true));
		else LoadNextScene();
	}

	/// <summary>
	/// Safeguard currotine latching onto occasional issues with Unity Video player
	/// </summary>
	IEnumerator CoR_ErrorsChecker()
	{
		// Uses real time, so time scale does not stretch the wait; with the default of 10, the
		// scene loads at 10 s unless a skip or the movie's end came first.
		yield return new WaitForSecondsRealtime(_errorNextSceneLoadTime);
		if (_isWaitingForError)
		{
			if (Debug.isDebugBuild) Debug.LogWarning("Apparently there was a problem with the movie playback. Loading next scene anyway");
			LoadNextScene();
		}
	}

	IEnumerator CoR_Fader(bool withDelay = false)
	{
		// Only the natural movie end waits _fadeOutDelay first; a skip fades at once.
		if (withDelay) yield return new WaitForSecondsRealtime(_fadeOutDelay);

		if (_faderImage != null)
		{
			Color c = _faderImage.color;
			while (c.a < 0.99f)
			{
				// With _fadeOutTime 1 at 60 fps, alpha grows by about 0.0167 per frame and passes
				// 0.99 after about 60 frames, then is snapped to 1. This step uses scaled
				// deltaTime, unlike the realtime delay.
				c.a += (1f / _fadeOutTime) * Time.deltaTime;
				_faderImage.color = c;
				yield return null;
			}
			c.a = 1;
			_faderImage.color = c;
		}
		LoadNextScene();
	}

	void LoadNextScene()
	{
		SceneManager.LoadScene(_nextSceneName);
	}
}
