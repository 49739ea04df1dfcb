/*
 * Runs the battery-change button shown when the light fails. SetActive(true) makes it clickable,
 * fades in icon and label, fits the icon to the input mode, and after the given delay shows the
 * instruction and marks the light as totally failed. Each press by touch, or by the FixFlashlight
 * game button while clickable, shows the next hold text and battery sprite. The first press before
 * total failure forces the light off through DistractionEffects. After the last text the light
 * comes back and SetActive(false) resets the button. The three bool flags track which parts are
 * showing, and SetActive(false) clears them.
 */
using FenteTor.GameInput;
using FenteTor.UI;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlashlightStatusButton : MonoBehaviour, IGameButtonsListener
{ 
    /// <summary>
    /// The object's layer doubles as the active flag: OnGameButtonDown acts only while it is on
    /// ClickableLayer.
    /// </summary>
    const int ClickableLayer = 10;
    const int UILayer = 5;

    public FaderUIImage myButtonIcon;
    public FaderUITMText myInstructionText;//the text beneath the button
    public FaderUITMText myButtonLabel;//the text inside button
    public FaderUITMText myHoldTimerFader;
    public TextMeshProUGUI myHoldTimerText;
    public FaderUIImage batteryChangeFader;
    public Image batteryChangeImage;
    public Animator buttonAnimator;
    public Animator iconAnimator;
    public GameObject highlightOutline;

    public string[] holdTimerTexts;
    public Sprite[] batteryChangeSprites;
    public AudioClip[] batteryReplaceSounds;

    /// <summary>
    /// Indexes both holdTimerTexts and batteryChangeSprites, so the sprite array needs at least as
    /// many entries as the text array.
    /// </summary>
    int currentTextIndex;
    DistractionEffects distractionEffects;
    bool isInstructionVisible;
    bool isLightTotalFailed;
    bool isHoldTimerVisible;
    FlashlightStressIconsAdjuster _iconsAdjuster;

    private void Start()
    {
        distractionEffects = FindObjectOfType<DistractionEffects>();
        iconAnimator.enabled = false;
        highlightOutline.SetActive(false);
    }

    public void SetActive(bool isActive, float timeTillTotalFail)
    {
        if (isActive)
        {
            gameObject.layer = ClickableLayer;
            myButtonIcon.FadeIn(5f, 1f);
            myButtonLabel.FadeIn(5f, 1f);
            iconAnimator.enabled = true;

            if (_iconsAdjuster == null)
            {
                _iconsAdjuster = GetComponent<FlashlightStressIconsAdjuster>();
            }
            _iconsAdjuster.AdjustIcon(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode);

            // timeTillTotalFail is how long the button stays up before the instruction and total
            // failure are shown.
            StartCoroutine(ShowInstruction(timeTillTotalFail));
        }
        else
        {
            gameObject.layer = UILayer;
            myButtonIcon.FadeOut(0.5f, 0f);
            myInstructionText.FadeOut(0.5f, 0f);
            myButtonLabel.FadeOut(0.5f, 0f);
            myHoldTimerFader.FadeOut(0.5f, 0f);
            iconAnimator.enabled = false;
            isInstructionVisible = false;
            isLightTotalFailed = false;
            isHoldTimerVisible = false;
        }
    }

    IEnumerator ShowInstruction(float delay) //called on light fail - counts down to total fail
    {
        yield return new WaitForSeconds(delay);
        myInstructionText.FadeIn(1f, 1f);
        isInstructionVisible = true;
        isLightTotalFailed = true;
        highlightOutline.SetActive(true);
    }

    private void OnTouchDown()
    {
        buttonAnimator.SetBool("pushedDown", true);
        myHoldTimerText.text = holdTimerTexts[currentTextIndex];
        batteryChangeImage.sprite = batteryChangeSprites[currentTextIndex];
        batteryChangeFader.FadeIn(0.1f, 1f);

        AudioClip sound = batteryReplaceSounds[Random.Range(0, batteryReplaceSounds.Length)];
        SoundManager.Instance.PlayRandomizedSfx(sound, 0.8f, 1.3f);

        currentTextIndex++;

        // A press before the delayed instruction cancels the pending ShowInstruction and shows it
        // now. StopAllCoroutines also cancels a pending battery-image fade-out.
        if (isInstructionVisible == false)
        {
            isInstructionVisible = true;
            StopAllCoroutines();
            StartCoroutine(ShowInstruction(0f));
        }

        // A press before total failure plays the forced light-off animation; after ShowInstruction
        // has run, the flag is already set and this is skipped.
        if (isLightTotalFailed == false)
        {
            isLightTotalFailed = true;
            distractionEffects.ForcedLightFail();
        }

        if (isHoldTimerVisible == false)
        {
            myHoldTimerFader.FadeIn(0.3f, 1f);
            isHoldTimerVisible = true;
        }

        // Example: with three hold texts, the third press brings the index to 3. That wraps it to
        // 0, turns the light back on and deactivates the button.
        if (currentTextIndex >= holdTimerTexts.Length)
        {
            currentTextIndex = 0;
            distractionEffects.LightBack();
            StartCoroutine(FadeOutBatteryChangeImage());
            // SetActive(false) clears all three flags, so the next light failure starts the
            // sequence fresh.
            SetActive(false, 0f);
            highlightOutline.SetActive(false);
        }
    }

    private void OnTouchUp()
    {
        buttonAnimator.SetBool("pushedDown", false);
    }

    private void OnTouchExit()
    {
        buttonAnimator.SetBool("pushedDown", false);
    }

    IEnumerator FadeOutBatteryChangeImage()
    {
        yield return new WaitForSeconds(3f);
        batteryChangeFader.FadeOut(3f, 0f);
    }

    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked != GameButton.FixFlashlight) return;
        // Ignores the game button unless SetActive(true) has put the object on the clickable
        // layer.
        if (gameObject.layer != ClickableLayer) return;

        OnTouchDown();
    }

    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        if (clicked != GameButton.FixFlashlight) return;

        // The release is handled whatever the layer, so the pressed look is cleared even after the
        // button was deactivated.
        buttonAnimator.SetBool("pushedDown", false);
    }
}
