/*
 * Fills the lose-screen newspaper when it starts. The date is one day after the local current
 * time, the image is loaded from Resources by the current venue's LoseImageName, and the title's
 * #NUMBER# placeholder is replaced with savedOrKilledCivilians. ShowNewspaper, which LoseEffects
 * calls, triggers the appear animation and a randomized sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoseNeewsfeed : MonoBehaviour
{
    [Header("References")]
    public Text articleTitle;
    public Text neewspaperDate;
    public Image neewspaperImage;

    [Header("Other")]
    public AudioClip appearSound;
    public AudioClip landSound;

    void Start()
    {
        SetUpDate();
        LoadImage();
        LoadTexts();
    }

    void SetUpDate()
    {        
        DateTime theTime = DateTime.Now;
        theTime = theTime.AddDays(1);
        // "D" is the long date pattern of the current culture, so the text follows the device's
        // language settings.
        neewspaperDate.text = theTime.ToString("D");
    }

    void LoadImage()
    {
        var path = "VenueImages/" + AppState.Instance.currentVenue.LoseImageName;
        // If no sprite exists at that path, Load returns null and the image's sprite is cleared.
        var resourceImage = Resources.Load(path, typeof(Sprite)) as Sprite;
        neewspaperImage.sprite = resourceImage;
    }

    void LoadTexts()
    {
        var titleRaw = articleTitle.text;
        // If the title has no placeholder, it is left unchanged.
        titleRaw = titleRaw.Replace("#NUMBER#", AppState.Instance.savedOrKilledCivilians.ToString());
        articleTitle.text = titleRaw;
    }

    public void ShowNewspaper()
    {
        GetComponent<Animator>().SetTrigger("appear");
        SoundManager.Instance.PlayRandomizedSfx(appearSound, 0.8f, 1f, true, 1f);
    }

    void PlayLandSound()
    {
        SoundManager.Instance.PlayRandomizedSfx(landSound, 0.8f, 1f, true, 1f);
    }
}
