/*
 * Lets the player lower stress by holding a button, either by touch or with the ReduceStress game
 * button. Each held frame takes stress off DistractionEffects and adds the same amount to a
 * running total. When the total passes 0.5, the stress effects stop and the button deactivates.
 * SetActive fades the button in or out and switches its layer, and layer 10 is what the
 * game-button down and held paths check before they act. Breathing sounds play once each at fixed
 * points of the total.
 */
using UnityEngine;
using System.Collections;
using FenteTor.GameInput;

public class ReduceStressButton : MonoBehaviour, FenteTor.GameInput.IGameButtonsListener 
{
    public Animator eyeLidAnimator;
    public Animator buttonAnimator;
    public Animator iconAnimator;
    public GameObject highlightOutline;
    public FaderUIImage myButtonIcon;
    public FaderUITMText myInstructionText;
    public FaderUITMText myButtonLabelText;

    /// <summary>
    /// Seconds of holding needed to pass the 0.5 total; each frame adds 0.5 / needsToBeHeldFor ×
    /// deltaTime.
    /// </summary>
    public float needsToBeHeldFor = 7f;

    public AudioClip firstBreathe;
    public AudioClip secondBreathe;

    #region private
    private FlashlightStressIconsAdjuster _iconsAdjuster;
    private bool firstBreathePlayed;
    private bool secondBreathePlayed;
    private DistractionEffects distractionEffects;
    /// <summary>
    /// Kept across releases, so several short holds add up until the 0.5 threshold resets it.
    /// </summary>
    private float reducedStressAmount;
    #endregion

    void Start()
    {
        distractionEffects = FindObjectOfType<DistractionEffects>();
        iconAnimator.enabled = false;
        highlightOutline.SetActive(false);
    }

    public void SetActive(bool isActive) {
        if (isActive) {
            gameObject.layer = 10;
            myButtonIcon.FadeIn(2f, 1f);
            myButtonLabelText.FadeIn(2f, 1f);
            iconAnimator.enabled = true;
            if (_iconsAdjuster == null)
            {
                _iconsAdjuster = GetComponent<FlashlightStressIconsAdjuster>();
            }
            // The icons are matched to the current navigation mode each time the button turns
            // active; the adjuster is fetched on first use.
            _iconsAdjuster.AdjustIcon(SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode);

            StartCoroutine(ShowInstruction(1));
        }
        else{
            gameObject.layer = 5;
            myButtonIcon.FadeOut(0.5f,0);
            myInstructionText.FadeOut(0.5f,0);
            myButtonLabelText.FadeOut(0.5f, 0);
            iconAnimator.enabled = false;
        }
    }

    IEnumerator ShowInstruction(float delay) {
        yield return new WaitForSeconds(delay);
        myInstructionText.FadeIn(1f, 1f);
        highlightOutline.SetActive(true);
    }

    void OnTouchDown()
    {
        buttonAnimator.SetBool("pushedDown",true);
        eyeLidAnimator.SetBool("eyeLidsOpen",false);

        NonSpawnSingletonGO<FocusPointer>.I.HidePointer(0);
    }

    void OnTouchStay()
    {
        // With the default of 7 s the rate is about 0.0714 per second: the first breath plays
        // after about 0.7 s (0.05), the second after 3.5 s (0.25), and completion comes after 7 s
        // (above 0.5). Target and current stress drop by the same amount.
        reducedStressAmount+= (0.5f/needsToBeHeldFor)*Time.deltaTime;
        distractionEffects.targetStress-=(0.5f/needsToBeHeldFor)*Time.deltaTime;
        distractionEffects.CurrentStress-=(0.5f/needsToBeHeldFor)*Time.deltaTime;

        if(reducedStressAmount>0.05f && !firstBreathePlayed){
            SoundManager.Instance.PlayRandomizedSfx(firstBreathe,0.8f,0.9f, true, 2f);
            firstBreathePlayed=true;
        }

        if(reducedStressAmount>0.25f && !secondBreathePlayed){
            SoundManager.Instance.PlayRandomizedSfx(secondBreathe,0.8f,0.9f, true, 2f);
            secondBreathePlayed=true;
        }

        if(reducedStressAmount>0.5f) {
            // Completion deactivates the button and clears the total and both sound flags, so the
            // next activation starts from zero.
            SetActive(false);
            buttonAnimator.SetBool("pushedDown",false);
            eyeLidAnimator.SetBool("eyeLidsOpen",true);
            distractionEffects.StopStressEffects();
            reducedStressAmount=0;
            firstBreathePlayed=false;
            secondBreathePlayed=false;
            highlightOutline.SetActive(false);
        }
    }

    void OnTouchUp()
    {
        buttonAnimator.SetBool("pushedDown",false);
        eyeLidAnimator.SetBool("eyeLidsOpen",true);

        NonSpawnSingletonGO<FocusPointer>.I.ShowPointer(0);
    }

    void OnTouchExit(){
        buttonAnimator.SetBool("pushedDown",false);
        eyeLidAnimator.SetBool("eyeLidsOpen",true);

        NonSpawnSingletonGO<FocusPointer>.I.ShowPointer(0);
    }

    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked != GameButton.ReduceStress)
            return;
        if (gameObject.layer != 10)
            return;

        OnTouchDown();
    }

    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked != GameButton.ReduceStress)
            return;
        if (gameObject.layer != 10)
            return;

        OnTouchStay();
    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        // Release is not gated by layer, so the animators and pointer are reset even when
        // completion deactivated the button mid-hold.
        if (clicked != GameButton.ReduceStress)
            return;

        OnTouchUp();
    }
}
