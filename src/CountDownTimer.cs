/*
 * Runs the bomb's countdown. SetUpTimer loads the time, and StartTimer calls CountDown once a
 * second. Each tick draws four digit sprites as MM:SS, updates the helper timer and plays tick,
 * minute and final-beep sounds. SubtractTimeOnFail stops the ticking and lowers
 * fastInvokeTargetTimeLeft; after a short pause, a coroutine winds currentTimeLeft down to that
 * target frame by frame and then restarts CountDown. Reaching zero plays the arm sound and ends
 * the level through the overlay.
 */
using UnityEngine;
using System.Collections;

public class CountDownTimer : MonoBehaviour {
	
	[Header ("Prefabs")]
	public GameObject backgroundTicksPlayerPrefab;
	
	[Header ("Sounds")]
	public AudioClip normalTickSoundA;
	[Header ("Sounds")]
	public AudioClip normalTickSoundB;
	public AudioClip muffledTickSoundA;
	public AudioClip muffledTickSoundB;
	public AudioClip finalBeepsSound;
	public AudioClip fastTimeSound;
	public AudioClip bombArmSound;
	public AudioClip onMinuteMusic;
    public AudioClip timePassOnFailSound;
	
	[Header ("Sprites")]
	public SpriteRenderer[] digitPlaceholders;
	public Sprite[] digits;
	
	[Header ("Setup")]
	public int BeepsStartAtSeconds = 30;
	
	HelperTimer helperTimer;
	TimeSubtractionDisplay subtracitonDisplay;
	AudioSource audioSource;
	AudioClip tickSound1;
	AudioClip tickSound2;
	Animator anim;
	OverlayBehaviour overlay;
	DistractionEffects effects;
	
	Color digitsOriginalColor;
	bool CoverIsOn = true;
	
    public int minutesValue;
	public int secondsValue;
	
	public int currentTimeLeft = 300;//in seconds
	public int startingTimeTillBoom = 300;//in seconds
	public bool isTimerStarted = false;

	/// <summary>
	/// Last whole second set by SetUpTimer or reached by CountDown; penalties subtract from this and
	/// not from the animated value.
	/// </summary>
	int fastInvokeTargetTimeLeft = 300;
	
	void Awake () {
		if (MenuBackgroundTicks.Instance == null) {
			Instantiate(backgroundTicksPlayerPrefab);
		}
	}
	
	// Use this for initialization
	void Start () {
		helperTimer = FindObjectOfType<HelperTimer>();
		subtracitonDisplay = FindObjectOfType<TimeSubtractionDisplay>();
		audioSource = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		overlay = FindObjectOfType<OverlayBehaviour>();
		effects = FindObjectOfType<DistractionEffects>();
		
		if (CoverIsOn) {
			tickSound1 = muffledTickSoundA;
			tickSound2 = muffledTickSoundB;
		}
		
		digitsOriginalColor = digitPlaceholders[0].color;
		// The screen stays on while the bomb runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	public void SetUpTimer (int timeTillBoom) {
        
        // 25 seconds are added to the given time, so an argument of 300 gives a starting value of
        // 325.
        currentTimeLeft = timeTillBoom + 25;
		startingTimeTillBoom = currentTimeLeft;
		fastInvokeTargetTimeLeft = currentTimeLeft;
		CancelInvoke("CountDown");
		effects.DistractionSetUp(startingTimeTillBoom);
		SetupTickSound();
		MenuBackgroundTicks.Instance.SyncTimerToAudio(this);
	}
	
	void SetupTickSound () {
		// Swapping by parity makes the first tick play clip A: starting from 325, the first tick
		// is 324, which is even and plays tickSound2, set here to A.
		if (currentTimeLeft % 2 == 0) {
			tickSound1 = muffledTickSoundA;
			tickSound2 = muffledTickSoundB;
		} else {
			tickSound1 = muffledTickSoundB;
			tickSound2 = muffledTickSoundA;
		}
	}
	
	public void StartTimer () {
		isTimerStarted = true;
		InvokeRepeating("CountDown", 1.0f,1.0f);
		effects.StartEffectsChecking();
	}

	void CalculateMinutesAndSeconds (int totalSeconds) {
		// 325 seconds gives 5 minutes and 25 seconds.
		minutesValue = Mathf.FloorToInt(totalSeconds/60);
		secondsValue = totalSeconds - (minutesValue*60);
	}

	/// <summary>
	/// Expects 0 to 99: 7 gives {0, 7} and 25 gives {2, 5}.
	/// </summary>
	public int[] IndexesToDisplay (int value) {
		int[] displayedTimeValues = new int[2];
		
		if (value < 10) {
			displayedTimeValues[0] = 0;
			displayedTimeValues[1] = value;
		} else {
			displayedTimeValues[0] = Mathf.FloorToInt(value / 10);
			displayedTimeValues[1] = value - displayedTimeValues[0]*10;
		}
		
		return displayedTimeValues;
	}

	void DisplayTime (int totalSeconds) {

		CalculateMinutesAndSeconds(totalSeconds);

		// Placeholders 0 and 1 show the minute digits, and 2 and 3 show the second digits.
		for (int i=0; i<2; i++) {
			digitPlaceholders[i].sprite = digits[IndexesToDisplay(minutesValue)[i]];
		}

		for (int i=2; i<4; i++) {
			digitPlaceholders[i].sprite = digits[IndexesToDisplay(secondsValue)[i-2]];
		}

		helperTimer.DisplayHelperTime (minutesValue, secondsValue);
	}

	void CountDown () {
		if (currentTimeLeft > 0) {
			currentTimeLeft--;
			DisplayTime (currentTimeLeft);
			fastInvokeTargetTimeLeft = currentTimeLeft;

			if (currentTimeLeft % 60 == 0 && !CoverIsOn) {
				BlinkTimers();
			}

			// Music plays 3 seconds before each whole minute, such as at 63 or 123, but not at 3,
			// and only once the cover is off.
			if (currentTimeLeft != 3 && (currentTimeLeft-3) % 60 == 0 && !CoverIsOn) {
				SoundManager.Instance.PlayMusic(onMinuteMusic, 1.6f, false);
			}

			if (currentTimeLeft <= BeepsStartAtSeconds) {
				PlayOneSoundAndAdjustPitch();
			}

			if (currentTimeLeft > 0 && currentTimeLeft%2 == 0) {
				SoundManager.Instance.PlaySingle(tickSound2, true, 0.2f);
			} else if (currentTimeLeft > 0 && currentTimeLeft%2 != 0) {
				SoundManager.Instance.PlaySingle(tickSound1, true, 0.2f);
			}
		} else if (currentTimeLeft <= 0) {
			SoundManager.Instance.PlaySingle(bombArmSound, true, 1f);
			CancelInvoke("CountDown");
			overlay.ExplodeAndEndLevel(false);
		}
	}
	
	public void SubtractTimeOnFail (int secondsToSubtract) {
		// CancelInvoke with no argument stops every Invoke on this component, so CountDown halts
		// until SubtractTime restarts it.
		CancelInvoke();
		// Penalties stack on the target: two 20-second fails starting at 200 aim for 160, even if
		// the first wind-down is still running.
		fastInvokeTargetTimeLeft -= secondsToSubtract;
        if (fastInvokeTargetTimeLeft <= 0) {
			SoundManager.Instance.PlaySingle(bombArmSound, true, 1f);
			overlay.ExplodeAndEndLevel(false);
			StopAllCoroutines();
        }
		else
		{			
        StopAllCoroutines();
        StartCoroutine (SubtractTimeDelayed(0.6f, fastInvokeTargetTimeLeft));
        BlinkTimers();
		}        
	}

	float SubtractTimeSpan(int targetTimeLeft) {
		
		// A 15-second gap winds down in 1 second; gaps under 10 take 0.5 seconds, and gaps of 20
		// or more take 3.
		int difference = currentTimeLeft - targetTimeLeft;
		
		if (difference < 10) {
			return 0.5f;
		}
		if (difference >= 10 && difference < 20) {
			return 1f;
		}
		if (difference >= 20) {
			return 3f;
		}
		
		return 1f;
	}
	
	IEnumerator SubtractTimeDelayed (float delay, int targetTimeLeft) {
		yield return new WaitForSeconds(delay);
		audioSource.clip = fastTimeSound;
		audioSource.loop = true;
		audioSource.Play();
		StartCoroutine (SubtractTime(targetTimeLeft,SubtractTimeSpan(targetTimeLeft)));
	}

	IEnumerator SubtractTime (int targetTimeLeft, float time) {
		// A float copy keeps fractional progress between frames; for a drop from 200 to 180 over 3
		// seconds, it falls about 6.7 per second.
		float startingTimeLeft = currentTimeLeft;
		float timeLeft = currentTimeLeft;

		if (currentTimeLeft - targetTimeLeft > 10f) {
			subtracitonDisplay.Activate();
		}

		while (currentTimeLeft > targetTimeLeft) {
			timeLeft -= ((startingTimeLeft - targetTimeLeft) / time) * Time.deltaTime;
			currentTimeLeft = (int)timeLeft;
			
			helperTimer.SetDigitsEnalrged(true);
			DisplayTime (currentTimeLeft);
			
			if (currentTimeLeft <= 0) {
				SoundManager.Instance.PlaySingle(bombArmSound, true, 1f);
				subtracitonDisplay.Disactivate(true);
				overlay.ExplodeAndEndLevel(false);
				StopAllCoroutines();
			}
			
			yield return null;
		}

		helperTimer.SetDigitsEnalrged(false);
		subtracitonDisplay.Disactivate(false);
		audioSource.loop = false;
		audioSource.Stop();
		DisplayTime (currentTimeLeft);
		// The zero delay makes CountDown run right away, which takes one more second off.
		InvokeRepeating("CountDown", 0.0f, 1.0f);

	}

	public void BlinkTimers () {
		anim.SetTrigger("blink");

		foreach (SpriteRenderer digit in digitPlaceholders) {
			digit.color = Color.red;
		}
		
		helperTimer.Blink();
	}

	public void ResetTimerColor () {
		foreach (SpriteRenderer digit in digitPlaceholders) {
			digit.color = digitsOriginalColor;
		}
	}
	
	public void StopTimer () {
		CancelInvoke("CountDown");
	}

	public void SwitchOff () {
		anim.SetTrigger("switchOff");
	}

	/// <summary>
	/// Switches to the unmuffled clips in the same A/B order, so the tick pattern does not shift;
	/// clearing CoverIsOn also enables the minute blink and music.
	/// </summary>
	public void AdjustTickSoundForCoverRemoval () {
		if (tickSound1 == muffledTickSoundA) {
			tickSound1 = normalTickSoundA;
			tickSound2 = normalTickSoundB;
		} else {
			tickSound1 = normalTickSoundB;
			tickSound2 = normalTickSoundA;
		}
		
		CoverIsOn = false;
	}

	void PlayOneSoundAndAdjustPitch () {
		audioSource.PlayOneShot(finalBeepsSound);
		// With BeepsStartAtSeconds at 30, each beep raises the pitch by about 0.033.
		audioSource.pitch += 1f/BeepsStartAtSeconds;
	}
}
