/*
 * UI handlers that switch image effects on the camera named MainCamera on and off, and tune their
 * values from sliders. Start caches this button's Image and the six effect components, so every
 * other method depends on Start having run and on the camera having those components. Each toggle
 * flips one effect's enabled flag and paints this button green when the effect turns on and white
 * when it turns off, so each button should drive only one effect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
public class EffectsButtons : MonoBehaviour
{
    private Image button;
    private BloomOptimized bloom;
    private BlurOptimized blur;
    private Fisheye fishEye;
    private Grayscale grayScale;
    private ColorCorrectionCurves colorCorrection;
    private ScreenOverlay screenOverlay;
    
    #region Unity Functions

    // Initialize button references
    private void Start()
    {
        button = GetComponent<Image>();
    
        // GameObject.Find matches the exact name and returns null when no active object has it, so
        // a missing or renamed camera makes this line throw.
        Camera cam = GameObject.Find("MainCamera").GetComponent<Camera>();
    
        bloom = cam.GetComponent<BloomOptimized>();
        blur = cam.GetComponent<BlurOptimized>();
        fishEye = cam.GetComponent<Fisheye>();
        grayScale = cam.GetComponent<Grayscale>();
        colorCorrection = cam.GetComponent<ColorCorrectionCurves>();
        screenOverlay = cam.GetComponent<ScreenOverlay>();
    }
    
    #endregion
    
    #region Bloom
    
    // Enable/Disable the bloom
    public void DisableEnableBloom()
    {
        // Toggles the bloom; the button colour is set from the state after this call, not from the
        // state at start.
        if (!bloom.enabled)
        {
            bloom.enabled = true;
            SetButtonActive(true);
        }
        else if (bloom.enabled)
        {
            bloom.enabled = false;
            SetButtonActive(false);
        }
    }

    // Adjust bloom properties through Unity UI sliders
    public void AdjustBloomTreshold(Slider slide)
    {
        // The slider value goes straight into the effect without clamping, so the slider's own
        // range decides which values are allowed.
        bloom.threshold = slide.value;
    }
    
    public void AdjustBloomIntensity(Slider slide)
    {
        bloom.intensity = slide.value;
    }

    public void AdjustBloomBlurSize(Slider slide)
    {
        bloom.blurSize = slide.value;
    }
    #endregion
    
    #region Blur
    
    // Enable/Disable the blur
    public void DisableEnableBlur()
    {
        if (!blur.enabled)
        {
            blur.enabled = true;
            SetButtonActive(true);
        }
        else if (blur.enabled)
        {
            blur.enabled = false;
            SetButtonActive(false);
        }
    }

    // Adjust blur properties through Unity UI sliders
    public void AdjustBlurDownsample(Slider slide)
    {
        // Downsample and iterations are integers, so the float slider value is truncated; for
        // example 2.7 becomes 2. Whole-number sliders avoid this.
        blur.downsample = (int) slide.value;
    }
    
    public void AdjustBlurSize(Slider slide)
    {
        blur.blurSize = slide.value;
    }

    public void AdjustBlurIterations(Slider slide)
    {
        blur.blurIterations = (int) slide.value;
    }
    #endregion
    
    #region FishEye
    
    // Enable/Disable the fisheye effect
    public void DisableEnableFishEye()
    {
        if (!fishEye.enabled)
        {
            fishEye.enabled = true;
            SetButtonActive(true);
        }
        else if (fishEye.enabled)
        {
            fishEye.enabled = false;
            SetButtonActive(false);
        }
    }
    
    #endregion
    
    #region Grayscale
    
    // Enable/Disable the grayscale effect
    public void DisableEnableGrayscale()
    {
        if (!grayScale.enabled)
        {
            grayScale.enabled = true;
            SetButtonActive(true);
        }
        else if (grayScale.enabled)
        {
            grayScale.enabled = false;
            SetButtonActive(false);
        }
    }
    
    #endregion
    
    #region ColorCorrection
    
    // Enable/Disable the color correction effect
    public void DisableEnableColorCorrection()
    {
        if (!colorCorrection.enabled)
        {
            colorCorrection.enabled = true;
            SetButtonActive(true);
        }
        else if (colorCorrection.enabled)
        {
            colorCorrection.enabled = false;
            SetButtonActive(false);
        }
    }

    // Adjust the color correction effect properties through sliders
    public void AdjustSaturation(Slider slide)
    {
        // Writes the saturation straight to the colour-correction component; the change is visible
        // only while that component is enabled.
        colorCorrection.saturation = slide.value;
    }
    
    #endregion

    public void changeSaturationCurve()
    {
    }
    
    #region ScreenOverlay
    
    // Enable/Disable the screen overlay effect
    public void DisableEnableScreenOverlay()
    {
        if (!screenOverlay.enabled)
        {
            screenOverlay.enabled = true;
            SetButtonActive(true);
        }
        else if (screenOverlay.enabled)
        {
            screenOverlay.enabled = false;
            SetButtonActive(false);
        }
    }
    
    #endregion
    
    #region Private Functions

    // Set button color based on selection
    private void SetButtonActive(bool setActive)
    {
        // The button keeps its original colour until the first toggle; after that it is green or
        // white.
        if (setActive)
        {
            button.color = Color.green;
        }
        else if (!setActive)
        {
            button.color = Color.white;
        }
    }
    
    #endregion
}
