/*
 * Locks a button by setting isLocked on any StandardButton and FadingButton on the same object and
 * dimming the first child text (alpha 0.3) and image (alpha 0.4). Unlocking restores the saved
 * colors. While locked, the alternative action loads a level.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class UnLockableButton : MonoBehaviour
{
    /// <summary>
    /// If this starts true, SetLocked never runs its dimming, so a later SetUnlocked finds no saved
    /// components and changes no colors.
    /// </summary>
    public bool isLocked;

    private Color originalTextColor;
    private Color originalImageColor;
    private TextMeshProUGUI myText;
    private Image myImage;
    
    public void SetLocked()
    {
        // The early return keeps a second call from saving the already dimmed colors as the
        // originals.
        if (isLocked)
        {
            return;
        }

        StandardButton sb = GetComponent<StandardButton>();
        FadingButton fb = GetComponent<FadingButton>();

        if (sb != null)
        {
            sb.isLocked = true;
        }

        if (fb != null)
        {
            fb.isLocked = true;
        }
        
        ApplyVisaulEffect();

        isLocked = true;
    }

    public void SetUnlocked ()
    {
        if (!isLocked)
        {
            return;
        }

        StandardButton sb = GetComponent<StandardButton>();
        FadingButton fb = GetComponent<FadingButton>();

        if (sb != null)
        {
            sb.isLocked = false;
        }

        if (fb != null)
        {
            fb.isLocked = false;
        }

        ResetVisualEffect();

        isLocked = false;
    }

    void ApplyVisaulEffect()
    {
        // Only the first matching component, searching this object and then its children, is
        // dimmed; the references are kept for ResetVisualEffect.
        myText = GetComponentInChildren<TextMeshProUGUI>();
        if (myText != null)
        {
            originalTextColor = myText.color;
            // Keeps the color and replaces only the alpha, whatever the original alpha was.
            myText.color = new Color(originalTextColor.r, originalTextColor.g, originalTextColor.b, 0.3f);
        }
        myImage = GetComponentInChildren<Image>();
        if (myImage != null)
        {
            originalImageColor = myImage.color;
            myImage.color = new Color(originalImageColor.r, originalImageColor.g, originalImageColor.b, 0.4f);
        }
    }

    void ResetVisualEffect()
    {
        // References stay null if locking found no text or image, so those parts are skipped.
        if (myText != null)
        {
            myText.color = originalTextColor;
        }
        if (myImage != null)
        {
            myImage.color = originalImageColor;
        }
    }

    void AlternativeActionTriggered()
    {
        if (isLocked)
        {
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }
    }
}
