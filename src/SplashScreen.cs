/*
 * Plays the splash music and counts down splashScreenDuration seconds of real time, which any key
 * cuts short. On stationary consoles, Nintendo and standalone it then waits for a gamepad or input
 * prompt before loading the next scene; elsewhere it loads at once. A second coroutine shows the
 * logo after delayTillUnityLogoAppear unless the prompt has already hidden it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SplashScreen : MonoBehaviour
{
	public AudioClip splashScreenMusic;
	
	public float splashScreenDuration;
	public float delayTillUnityLogoAppear;

	[SerializeField] private Animator _unityAnimator;
	[SerializeField] private Animator _pressButtonAnimator;

	private bool _showUnity = true;

	private static readonly int _showHash = Animator.StringToHash("show");

	private void Start()
	{
		SoftwareCursor.DisableCursorTillNextScene();

		StartCoroutine(CoR_SplashScreen());
		StartCoroutine(CoR_UnityLogo());
	}

	IEnumerator CoR_SplashScreen()
	{
		SoundManager.Instance.PlaySingle(splashScreenMusic, true);

		float remaining = splashScreenDuration;
		// Unscaled time keeps the countdown running even when Time.timeScale is zero.
		while (remaining > 0)
		{
			remaining -= Time.unscaledDeltaTime;

			if (Input.anyKeyDown)
			{
				remaining = 0;
			}

			yield return null;
		}

		if(Platform.IsStationaryConsole || Platform.Current == PlatformType.Nintendo || Platform.IsStandalone)
		{
			StartCoroutine(CoR_WaitForButtonPressed());
		}
		else
		{
			LoadNext();
		}
	}

	IEnumerator CoR_UnityLogo()
	{
		yield return new WaitForSecondsRealtime(delayTillUnityLogoAppear);

		if(_showUnity)
			_unityAnimator.SetBool(_showHash, true);
	}

	IEnumerator CoR_WaitForButtonPressed()
	{
		_unityAnimator.SetBool(_showHash, false);
		// Clearing the flag stops CoR_UnityLogo from showing the logo if its delay ends after this
		// point.
		_showUnity = false;

		yield return new WaitForSecondsRealtime(0.5f);
		
		_pressButtonAnimator.SetBool(_showHash, true);

		while (true)
		{
			if(SelfSpawnSingletonGO<DevicesManager>.I.AnyPlayerHasGamePad())
			{
				break;
			}

			//Add mouse check to speed up in editor workflow
			if (Platform.IsStandalone && (Input.GetMouseButton(0) || Input.anyKeyDown))
			{
				break;
			}

			yield return null;
		}

		_pressButtonAnimator.SetBool(_showHash, false);
		yield return new WaitForSecondsRealtime(0.7f);

		LoadNext();
	}

	void LoadNext()
	{
		// Goes to the how-to-play scene until tutorialViewed has been set.
		if (PersistentData.GetBool("tutorialViewed") == false)
		{
			LevelManager.Instance.LoadLevel("01a_HowToPlay");
		}
		else
		{
			LevelManager.Instance.LoadLevel("01a_Start");
		}
	}
}
