/*
 * Drives the player's stress and the visual distractions during the countdown. Update raises
 * targetStress at stressIncrementRate and eases CurrentStress toward it at stressAdjustRate.
 * DistractionSetUp picks the light-fail moment and the rise rate. StartEffectsChecking then runs
 * CheckForEffects once a second, which triggers light failure, fisheye, blur and desaturation from
 * CountDownTimer.currentTimeLeft, CurrentStress and flags the effects share. Blur and desaturation
 * never start while the other is on. Once either ends, intervalToNextEffect holds off new ones for
 * minimumStressEffectInterval checks. StopStressEffects ends both and recomputes the rise rate.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class DistractionEffects : MonoBehaviour {

    [Header("Stress")]
    [Tooltip("Read-only value")]
    public float targetStress;
    [Tooltip("Read-only value")]
    public float CurrentStress;
    [Tooltip("TimeTillBoom at which stress level would reach maximum value (1) if Saper makes no action")]
    public int stressMaximumAt = 60;
    [Tooltip("How quickly CurrentStress will go towards targetStress (value per second)")]
    public float stressAdjustRate = 0.1f;
    [Tooltip("How much stress will fall down with each succesful module disarm")]
    public float disarmStressPowerUp = 0.2f;
    [Tooltip("How many seconds must on minimum be allowed between end of previous stress effect and the next stress effect")]
    public int minimumStressEffectInterval = 60;

    [Header("Light")]
    [Tooltip("Only values from 0 to 1. Eg. if value 0.2 light will not fail when there is less than 20% time left till boom.")]
    public float lightFailTimeMin = 0.1f;
    [Tooltip("Only values from 0 to 1. Eg. if value 0.8 light will not fail when there is more than 80% time left till boom.")]
    public float lightFailTimeMax = 0.8f;
    [Tooltip("Only values greater than 0. Eg. a value of 10 means the low battery indicator will be visible 10 seconds before the light fail.")]
    public float hintButtonAheadTIme = 10f;
    public AudioClip lightFailSoundEffect;
    public AudioClip lightBackOnSoundEffect;
    public AudioClip flashLightTurnOnSound;

    [Header("FishEye")]
    [Tooltip("Time till boom at which fishEye effect will start")]
    public int fishEyeStartAtTimeTillBoom = 30;

    [Header("Blur")]
    [Tooltip("Minimal stressLevel at which blur might occur")]
    public float blurStartAtStress = 0.8f;
    [Tooltip("Each second the stress level is greater than 'Effect Start At Stress', the probability [0 to 1] of effect triggering is incremented by this value. Eg. value of 0.1 means this effect will trigger anytime betwee 0 and 10 seconds since the stress level was reached")]
    public float blurProbabiltyIncrement = 0.04f;
    public AudioClip blurOnSound;
    public AudioClip blurOffSound;

    [Header("Desaturation")]
    [Tooltip("Minimal stressLevel at which desaturation might occur")]
    public float desaturationStartAtStress = 0.8f;
    [Tooltip("Each second the stress level is greater than 'Effect Start At Stress', the probability [0 to 1] of effect triggering is incremented by this value. Eg. value of 0.1 means this effect will trigger anytime betwee 0 and 10 seconds since the stress level was reached")]
    public float desaturationProbabiltyIncrement = 0.04f;

    [Header("Info Parameters")]
    [SerializeField]
    int intervalToNextEffect = 0;
    [SerializeField]
    float currentBlurProbability;
    [SerializeField]
    bool isBlurOn;
    [SerializeField]
    float currentDesaturationProbability;
    [SerializeField]
    bool isDesaturationOn;
    [SerializeField]
    float stressIncrementRate;    

    Camera mainCam;
    Animator myAnim;
    Canvas vigneteCanvas;
    FlashlightStatusButton flStatusButton;
    CountDownTimer timer;  
    StressIndicator stressIndicator;
    ReduceStressButton reduceStressButton;
    EyeLidsEffect eyeEff;    
    BlurOptimized blurEff;
    ColorCorrectionCurves colorCor;
    OverlayBehaviour overlayBehaviour;
    int timeLeftOnStart;
    int lightFailTime;
    /// <summary>
    /// hasLightFailed is never cleared here, so CheckForEffects fails the light at most once;
    /// isLightFailed blocks blur and desaturation until LightIsBack clears it.
    /// </summary>
    bool isLightFailed, hasLightFailed;
    bool isFishEyeOn;
    
    void Start()
    {
        mainCam = GetComponentInChildren<Camera>();

        timer = FindObjectOfType<CountDownTimer>();
        myAnim = GetComponent<Animator>();
        stressIndicator = FindObjectOfType<StressIndicator>();
        reduceStressButton = FindObjectOfType<ReduceStressButton>();
        flStatusButton = FindObjectOfType<FlashlightStatusButton>();
        eyeEff = FindObjectOfType<EyeLidsEffect>();
        blurEff = GetComponentInChildren<BlurOptimized>();
        colorCor = GetComponentInChildren<ColorCorrectionCurves>();
        // Color correction stays off until desaturation starts, and DesaturStop turns it off
        // again.
        colorCor.enabled = false;

        CurrentStress = 0;

        vigneteCanvas = transform.GetComponentInChildren<Canvas>();
        vigneteCanvas.sortingOrder = 4;//za kamerą, ale przed FXS     
    }

    void Update()
    {
        if (targetStress < 1)
        {
            // The clamp stops targetStress at 1. Example: a rate of 1/300 adds 0.0001 over a 0.03
            // s frame.
            targetStress = Mathf.Clamp01(targetStress + (stressIncrementRate * Time.deltaTime));
        }

        // CurrentStress moves only when the gap exceeds one frame's step, so it settles within a
        // step instead of overshooting. Example: rate 0.1 and deltaTime 0.02 give a step of 0.002,
        // so a gap of 0.0015 is left as it is.
        if (CurrentStress < targetStress && (targetStress - CurrentStress) > stressAdjustRate * Time.deltaTime)
        {
            CurrentStress += stressAdjustRate * Time.deltaTime;
        }

        if (CurrentStress > targetStress && (CurrentStress - targetStress) > stressAdjustRate * Time.deltaTime)
        {
            CurrentStress -= stressAdjustRate * Time.deltaTime;
        }
    }

    public void DistractionSetUp(int _startingTimeLeft) //called from pulse loop on level start
    {
        // Stops a CheckForEffects loop left over from an earlier StartEffectsChecking, so that
        // method must be called again after setup.
        CancelInvoke();

        timeLeftOnStart = _startingTimeLeft;
        // Example: bounds 0.1 and 0.8 with 300 s at start give a fail point between 30 and 240 s
        // left, truncated to a whole second.
        lightFailTime = (int)(Random.Range(lightFailTimeMin, lightFailTimeMax) * timeLeftOnStart);

		if(Debug.isDebugBuild)
			Debug.Log("Total time till boom: " + _startingTimeLeft.ToString () + " Light will fail at: " + lightFailTime);

        // Rate reaches 1 after (start minus stressMaximumAt) seconds; example: 360 s start and 60
        // gives 1/300 per second. A start at or below stressMaximumAt takes the fixed 0.1, as
        // AdjustStressIncrement does.
        stressIncrementRate = _startingTimeLeft > stressMaximumAt ? 1 / (float)(_startingTimeLeft - stressMaximumAt) : 0.1f;

		if(Debug.isDebugBuild)
			Debug.Log("Stress will rise at " + stressIncrementRate + " per second");
    }

    public void AdjustStress(bool incrementStress, float valueToAdd = 0f) //adjust targetStress with respect to valueToAdd & increment / decrement values
    {
        // Raises apply after 0.5 s by valueToAdd; any other call lowers stress by
        // disarmStressPowerUp after 2 s. Pending changes are separate coroutines, so they stack.
        if (incrementStress)
        {
            StartCoroutine(SetNewTargetStrees(0.5f, valueToAdd));
        }
        else if(!incrementStress)
        {
            StartCoroutine(SetNewTargetStrees(2, -disarmStressPowerUp));
        }
    }

    public void ResetStress()
    {
        targetStress = 0f;
    }
    
    IEnumerator SetNewTargetStrees(float delay, float valueToAdd) // sets new targetStess value and clamps it up/down
    {
        yield return new WaitForSeconds(delay);
        targetStress += valueToAdd;
        // Clamping after each add keeps targetStress in [0, 1] whatever order the delayed changes
        // arrive in.
        targetStress = Mathf.Clamp01(targetStress);
    }
    
    public void StartEffectsChecking() //call when HP is depleted to 0 i.e. coroutine UIStrip in HP script 
    {
        if (AppState.Instance.distractionEnabled)
        {
            // The first check runs after 1 s, then one runs every second.
            InvokeRepeating("CheckForEffects", 1, 1f);
        }
        else
        {
			if(Debug.isDebugBuild)
				Debug.Log("Distraciton effects disabled - they will not occur");
        }
    }

    public void SetVigneteSortingOrderPostCoverRemoval()
    {
        vigneteCanvas.sortingOrder = -3;// za kamerą, ale przed blurr
    }
                 
    void CheckForEffects()//check for chances of special effects
    {
        // The light fails on the first check after the time left drops below lightFailTime; if
        // blur is on, it is retried the next second.
        if (lightFailTime > timer.currentTimeLeft && hasLightFailed == false && isBlurOn == false)
        {
            LightFail();
        }

        if (timer.currentTimeLeft <= fishEyeStartAtTimeTillBoom && isFishEyeOn == false)
        {
            FisheyeStart();
        }
                
        // Blur is never started on Android; only desaturation can occur there.
        if (Platform.Current != PlatformType.Android && isBlurOn == false && intervalToNextEffect <= 0 && isLightFailed == false && isDesaturationOn == false && CurrentStress >= blurStartAtStress)
        {
            CountBlurrChance();
        }

        if (isDesaturationOn == false && intervalToNextEffect <= 0 && isLightFailed == false && isBlurOn == false && CurrentStress >= desaturationStartAtStress)
        {
            CountDesaturChance();
        }

        if (timer.currentTimeLeft <= fishEyeStartAtTimeTillBoom)
        {
            // Once the fisheye threshold is reached, this re-enables the special pulse every
            // second, so blur or desaturation switching it off lasts at most a second.
            stressIndicator.isSepcialPulseOn = true;
        }

        intervalToNextEffect--;
    }
    
    public void LightOn()
    {
        myAnim.SetBool("lightFail1", false);
        SoundManager.Instance.PlayRandomizedSfx(flashLightTurnOnSound, 0.8f, 1.2f);
    }

    void LightFail()
    {
        if (overlayBehaviour == null)
            overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
        // While the starting story is open, the scheduled failure is used up without effect, so
        // the light will not fail later.
        if(!overlayBehaviour.StartingStoryClosed)
        {
            hasLightFailed = true;
            return;
        }
        myAnim.SetBool("lightFail1", true);
        isLightFailed = true;
        hasLightFailed = true;
        // The button gets hintButtonAheadTIme seconds before the instruction appears and the light
        // counts as totally failed.
        flStatusButton.SetActive(true, hintButtonAheadTIme);

        SoundManager.Instance.PlayRandomizedSfx(lightFailSoundEffect, 0.8f, 1.2f);
    }   

    public void ForcedLightFail() //called from FlashlightStatus script when Saper mashes the button instead of holding it
    {
        myAnim.SetTrigger("userTurnedLightOff");
    }

    public void LightBack()
    {
        SoundManager.Instance.PlayRandomizedSfx(flashLightTurnOnSound, 0.8f, 1.2f);
        SoundManager.Instance.PlayRandomizedSfx(lightBackOnSoundEffect, 0.8f, 1.2f);
        myAnim.SetBool("lightFail1", false);
    }

    void LightIsBack()
    {
        isLightFailed = false;
    }

    void FisheyeStart()
    {
        isFishEyeOn = true;
        // Enables the Fisheye component on the camera; FisheyeStop only clears the flag and the
        // animator bool.
        mainCam.gameObject.GetComponent<Fisheye>().enabled = true;
        myAnim.SetBool("fishEye1", true);
    }

    void FisheyeStop()
    {
        isFishEyeOn = false;
        myAnim.SetBool("fishEye1", false);
    }

    void CountBlurrChance()
    {
        // The chance grows each qualifying second and resets only when the effect fires. Example:
        // at 0.04 it reaches 1 after 25 checks, so blur starts within 25 seconds at most.
        currentBlurProbability += blurProbabiltyIncrement;

        if (Random.value <= currentBlurProbability)
        {
            BlurStart();
            currentBlurProbability = 0f;
        }
    }

    void BlurStart()
    {
        // The flag is set at once, before the coroutine's 6 s of delays, so later checks cannot
        // start a second blur.
        isBlurOn = true;
        StartCoroutine(EnableBlur());
    }

    IEnumerator EnableBlur()
    {
        stressIndicator.isSepcialPulseOn = true;
        // Warning sequence: the special pulse shows at once, the eyes blink after 5 s, and the
        // blur and the reduce-stress button follow 1 s later.
        yield return new WaitForSeconds(5f);
        eyeEff.BlinkEyes();
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.PlayRandomizedSfx(blurOnSound, 0.7f, 1.1f, true, 0.6f);
        blurEff.enabled = true;
        reduceStressButton.SetActive(true);
    }

    public void BlurStop()
    {
        eyeEff.BlinkEyes();
        StartCoroutine(DisableBlur());
    }

    IEnumerator DisableBlur()
    {
        yield return new WaitForSeconds(1.4f);
        SoundManager.Instance.PlayRandomizedSfx(blurOffSound, 0.9f, 1.3f, true, 0.6f);
        stressIndicator.isSepcialPulseOn = false;
        isBlurOn = false;
        // The cooldown counts from the moment the blur is fully off, 1.4 s after BlurStop.
        intervalToNextEffect = minimumStressEffectInterval;      
        blurEff.enabled = false;        
    }

    void CountDesaturChance()
    {
        currentDesaturationProbability += desaturationProbabiltyIncrement;

        if (Random.value <= currentDesaturationProbability)
        {
            StartCoroutine(DesaturStart());
            currentDesaturationProbability = 0f;
        }
    }

    IEnumerator DesaturStart()
    {
        isDesaturationOn = true;
        colorCor.enabled = true;
        stressIndicator.isSepcialPulseOn = true;
        
        yield return new WaitForSeconds(3f);
        // Saturation falls by 0.2 per second, so from 1 it reaches 0 in about 5 s after the 3 s
        // pause; it is then pinned to exactly 0.
        while (colorCor.saturation > 0)
        {
            colorCor.saturation -= 0.2f * Time.deltaTime;
            yield return null;
        }
        colorCor.saturation = 0f;        
        reduceStressButton.SetActive(true);
    }

    IEnumerator DesaturStop(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Flags and cooldown are set before the fade back, so the fade runs while CheckForEffects
        // already treats desaturation as off.
        isDesaturationOn = false;
        intervalToNextEffect = minimumStressEffectInterval;
        eyeEff.BlinkEyes();

        while (colorCor.saturation < 1)
        {
            colorCor.saturation += 0.2f * Time.deltaTime;
            yield return null;
        }

        colorCor.saturation = 1f;        
        colorCor.enabled = false;
        stressIndicator.isSepcialPulseOn = false;
    }

    public void StopStressEffects()
    {
        // Also cancels pending stress changes from AdjustStress and any effect still fading in,
        // before the stop coroutines are started.
        StopAllCoroutines();

        if (isDesaturationOn)
        {
            StartCoroutine(DesaturStop(0f));
        }

        if (isBlurOn)
        {
            BlurStop();
        }

        AdjustStressIncrement();
    }

    void AdjustStressIncrement()
    {
        if (timer.currentTimeLeft <= stressMaximumAt)
        {
            stressIncrementRate = 0.1f;
        }
        else if (timer.currentTimeLeft > stressMaximumAt)
        {
            // The rate is rebuilt from the time left now, so targetStress rises by 1 over the
            // seconds until stressMaximumAt. Example: 180 s left and 60 give 1/120 per second.
            stressIncrementRate = 1 / (float)(timer.currentTimeLeft - stressMaximumAt);
        }
    }
}
