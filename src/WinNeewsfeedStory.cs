/*
 * Shows a newspaper-style story after a win. Start finds the text set for the current venue, dates
 * the paper one day ahead, loads the venue photo, and fills in the title and body. Where
 * Platform.SupportsWebBrowser is true, a name field appears; each change re-renders the texts with
 * the typed name, and finishing an edit saves the name under "playerName" for the next win. The
 * texts are templates whose #NAME# and #NUMBER# tokens are replaced with the typed name and
 * AppState.savedOrKilledCivilians. Start also triggers the "appear" animation and plays the appear
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;


public class WinNeewsfeedStory : MonoBehaviour
{

    // TASTY REFERENCES WOOO
    [Header("References")]
    public Text articleTitle, articleBody, neewspaperDate;
    public Image neewspaperImage;
    public InputField nameInputField;
    public GameObject enterNameLabel;

    //  OTHER
    [Header("Other")]
    public AudioClip appearSound;
    public AudioClip landSound;
    /// <summary>
    /// Entry for the current venue, set in Start and again on each ArticleSuffix read. LoadImage
    /// and UpdateTexts need it to be non-null.
    /// </summary>
    private VenueArticleTexts _venueArticleTexts;

    /// <summary>
    /// One venue's win article: the venue it matches, the photo under Resources/VenueImages, a
    /// suffix, and title and body templates with and without a player name.
    /// </summary>
    private class VenueArticleTexts
    {
        public string VenueID { get; set; }
        public string WinImageName { get; set; }
        public string ArticleSuffix { get; set; }
        public string TitleText { get; set; }
        public string TitleTextNoName { get; set; }
        public string BodyText { get; set; }
        public string BodyTextNoName { get; set; }
     
    }

    /// <summary>
    /// Fixed table of ten venues. A lookup takes the first entry whose VenueID equals the current
    /// venue's VenueName, so IDs must match exactly, including case.
    /// </summary>
    private List<VenueArticleTexts> venues = new List<VenueArticleTexts>()
    {
        new VenueArticleTexts
        {
            VenueID = "SMALL_MALL",
            WinImageName = "foto_win_shop",
            ArticleSuffix = "at-a-local-mall",
            TitleText = "#NAME# saves #NUMBER# customers at a local shopping mall",
            TitleTextNoName = "Unlikely Hero saves #NUMBER# customers at a local shopping mall",
            BodyText = "Another one of Dr TiNT’s bombs was discovered and safely disarmed by an Unlikely Hero. #NAME# is credited with saving #NUMBER# of lives at a local shopping mall.",
            BodyTextNoName = "Another one of Dr TiNT’s bombs was discovered and safely disarmed by an Unlikely Hero. They are credited with saving #NUMBER# of lives at a local shopping mall."
        },
        new VenueArticleTexts
        {
            VenueID = "SMALL_SHIP",
            WinImageName = "foto_win_ferry",
            ArticleSuffix = "on-a-barge",
            TitleText = "Dr. TiNT left in deep water after bombing attempt foiled by #NAME#",
            TitleTextNoName = "Dr. TiNT left in deep water after bombing attempt foiled by Unlikely Hero",
            BodyText = "#NUMBER# passengers of popular Island Ferry Line narrowly avoided the tragedy, thanks to the heroic act of #NAME#, who defused another one of Dr. TiNT’s bombs.",
            BodyTextNoName = "#NUMBER# passengers of popular Island Ferry Line narrowly avoided the tragedy, thanks to the heroic act of a passenger, who defused another one of Dr. TiNT’s bombs."
        },
        new VenueArticleTexts
        {
            VenueID = "NORMAL_HOSPITAL",
            WinImageName = "foto_win_hospital",
            ArticleSuffix = "at-a-local-hospital",
            TitleText = "Another attempted bombing stopped by an #NAME#",
            TitleTextNoName = "Another attempted bombing stopped by an Unlikely Hero",
            BodyText = "Dr. TiNT continues his campaign of terror – this time, targeting a hospital. Fortunately, an Unlikely Hero stepped up to the challenge and defused the device, saving #NUMBER# lives.",
            BodyTextNoName = "Dr. TiNT continues his campaign of terror – this time, targeting a hospital. Fortunately, an Unlikely Hero stepped up to the challenge and defused the device, saving #NUMBER# lives."
        },
        new VenueArticleTexts
        {
            VenueID = "NORMAL_TRAIN",
            WinImageName = "foto_win_train",
            ArticleSuffix = "on-a-train",
            TitleText = "Train bombing attempt foiled by #NAME#, #NUMBER# saved",
            TitleTextNoName = "Train bombing attempt foiled by an Unlikely Hero, #NUMBER# saved",
            BodyText = "Last night, an overnight train out of the City was the target of another one of Dr. TiNT’s mad schemes. Thankfully, an Unlikely Hero managed to save an estimated #NUMBER# passengers.",
            BodyTextNoName = "Last night, an overnight train out of the City was the target of another one of Dr. TiNT’s mad schemes. Thankfully, an Unlikely Hero managed to save an estimated #NUMBER# passengers."
        },
        new VenueArticleTexts
        {
            VenueID = "SMALL_AIRPLANE",
            WinImageName = "foto_win_airplane",
            ArticleSuffix = "on-an-airplane",
            TitleText = "#NAME# saves a local flight from a bombing attempt",
            TitleTextNoName = "Unlikely Hero saves a local flight from a bombing attempt",
            BodyText = "Dr. TiNT struck again, this time targeting a local flight. Luckily, #NAME# was on board. By defusing the bomb, the Unlikely Hero saved #NUMBER# people.",
            BodyTextNoName = "Dr. TiNT struck again, this time targeting a local flight. Luckily, a passenger resolved the situation. By defusing the bomb, the Unlikely Hero saved #NUMBER# people."
        },
        new VenueArticleTexts
        {
            VenueID = "NORMAL_MALL",
            WinImageName = "foto_win_shop_big",
            ArticleSuffix = "in-a-shopping-mall",
            TitleText = "Bombing attempt at a crowded shopping mall thwarted by #NAME#",
            TitleTextNoName = "Bombing attempt at a crowded shopping mall thwarted by an Unlikely Hero",
            BodyText = "This time, an infamous bomber, Dr TiNT targeted a highly trafficked shopping mall. The explosion was bravely prevented by #NAME# who defused the bomb and saved #NUMBER# people.",
            BodyTextNoName = "This time, an infamous bomber, Dr TiNT targeted a highly trafficked shopping mall. The explosion was bravely prevented by a random customer who defused the bomb and saved #NUMBER# people."
        },
        new VenueArticleTexts
        {
            VenueID = "BIG_SHIP",
            WinImageName = "foto_win_ship",
            ArticleSuffix = "on-a-ship",
            TitleText = "#NAME# saves Blue Serenity and her #NUMBER# passengers ",
            TitleTextNoName = "Unlikely Hero saves Blue Serenity and her #NUMBER# passengers ",
            BodyText = "BLUE SERENITY, the world’s most popular vacation cruiser was the latest target of Dr. TiNT’s mad schemes. Thanks to a selfless act of heroism, however, the situation was resolved.",
            BodyTextNoName = "BLUE SERENITY, the world’s most popular vacation cruiser was the latest target of Dr. TiNT’s mad schemes. Thanks to a selfless act of heroism, however, the situation was resolved."
        },
        new VenueArticleTexts
        {
            VenueID = "SMALL_STADIUM",
            WinImageName = "foto_win_stadium",
            ArticleSuffix = "at-a-local-stadium",
            TitleText = "Dr. TiNT gets spectacularly played at City Derby by #NAME#",
            TitleTextNoName = "Dr. TiNT gets spectacularly played at City Derby by a spectator",
            BodyText = "A bomb threat by Dr. TiNT was neutralized by an Unlikely Hero, a local sports fan who came to see the City Derby at the football stadium. The brave civilian located and defused the bomb without any prior training, saving #NUMBER# people.",
            BodyTextNoName = "A bomb threat by Dr. TiNT was neutralized by an Unlikely Hero, a local sports fan who came to see the City Derby at the football stadium. The brave civilian located and defused the bomb without any prior training, saving #NUMBER# people."
        },
        new VenueArticleTexts
        {
            VenueID = "BIG_STADIUM",
            WinImageName = "foto_win_stadium_big",
            ArticleSuffix = "at-a-concert",
            TitleText = "#NAME# saves thousands at the City Arena Stadium",
            TitleTextNoName = "Unlikely Hero saves thousands at the City Arena Stadium",
            BodyText = "An explosive device was discovered during a Mission Inflammable concert. The bomb was disarmed by #NAME#, an ordinary concertgoer, who was hailed as a hero having saved #NUMBER# lives.",
            BodyTextNoName = "An explosive device was discovered during a Mission Inflammable concert. The bomb was disarmed by an ordinary concertgoer, who was hailed as a hero having saved #NUMBER# lives."
        },
        new VenueArticleTexts
        {
            VenueID = "HUGE_SHIP",
            WinImageName = "foto_win_ship_big",
            ArticleSuffix = "on-an-ocean-liner",
            TitleText = "Bomb threat on an ocean liner defused by #NAME#",
            TitleTextNoName = "Bomb threat on an ocean liner defused by an Unlikely Hero",
            BodyText = "A tragedy on an ocean cruise was averted, thanks to the heroic actions of #NAME#, a passenger aboard the ship. One of Dr. TiNT’s bombs was discovered onboard, threatening #NUMBER# lives.",
            BodyTextNoName = "A tragedy on an ocean cruise was averted, thanks to the heroic actions of a passenger aboard the ship. One of Dr. TiNT’s bombs was discovered onboard, threatening #NUMBER# lives."
        },
    };

    /// <summary>
    /// Looks the venue up again on every read and also replaces _venueArticleTexts, so it follows
    /// AppState.currentVenue even if that changed after Start. An unknown venue logs an error and
    /// returns an empty string.
    /// </summary>
    public string ArticleSuffix
    {
        get
        {
            _venueArticleTexts = venues.FirstOrDefault(v => v.VenueID == AppState.Instance.currentVenue.VenueName);
            if (_venueArticleTexts != null)
            {
                return _venueArticleTexts.ArticleSuffix;
            }
            else
            {
                Debug.LogError("Cannot find venue with this ID: " + AppState.Instance.currentVenue.VenueName);
                return string.Empty;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        
        // A missing venue is only logged here. LoadImage and UpdateTexts below read fields of this
        // entry, so the venue must be in the table.
        _venueArticleTexts = venues.FirstOrDefault(v => v.VenueID == AppState.Instance.currentVenue.VenueName);
        if (_venueArticleTexts == null)
        {
            Debug.LogError("Cannot find venue with this ID: " + AppState.Instance.currentVenue.VenueName);
        }

        // The name field is offered only on platforms with a web browser. Elsewhere it is hidden
        // and the saved name is not loaded.
        if (Platform.SupportsWebBrowser)
        {
            nameInputField.gameObject.SetActive(true);
            enterNameLabel.gameObject.SetActive(true);

            // Listeners are attached before LoadUserName, so assigning the saved name fires
            // onValueChanged and re-renders the texts.
            nameInputField.onValueChanged.AddListener(delegate { OnInputValueChanged(); });
            nameInputField.onEndEdit.AddListener(delegate { OnInputEditEnd(); });


            LoadUserName();
        }
        else
        {
            nameInputField.gameObject.SetActive(false);
            enterNameLabel.gameObject.SetActive(false);
        }
        
        
        // The date and image do not depend on the name. UpdateTexts runs last so it renders with
        // whatever name LoadUserName restored.
        SetUpDate();
        LoadImage();
        UpdateTexts();

        // Needs an Animator on this GameObject with an "appear" trigger.
        GetComponent<Animator>().SetTrigger("appear");
        
        SoundManager.Instance.PlayRandomizedSfx(appearSound, 0.9f, 1.1f, true);
    }

    /// <summary>
    /// Plays landSound with the same arguments Start uses for appearSound.
    /// </summary>
    private void PlayLandSound()
    {
        SoundManager.Instance.PlayRandomizedSfx(landSound, 0.9f, 1.1f, true);
    }

    void OnDisable()
    {
        nameInputField.onValueChanged.RemoveListener(delegate { OnInputValueChanged(); });
        nameInputField.onEndEdit.RemoveListener(delegate { OnInputEditEnd(); });
    }

    private void OnInputValueChanged()
    {
        UpdateTexts();
    }

    /// <summary>
    /// Saves only when editing ends, not on each keystroke. An emptied field saves an empty name,
    /// which LoadUserName then skips.
    /// </summary>
    private void OnInputEditEnd()
    {
        PersistentData.SetString("playerName", nameInputField.text);
    }

    /// <summary>
    /// An empty saved name leaves the field as it is.
    /// </summary>
    void LoadUserName()
    {
        string loadedName = PersistentData.GetString("playerName", string.Empty);
        if (loadedName != string.Empty)
        {
            nameInputField.text = loadedName;
        }
    }

    private void SetUpDate()
    {
        // Local time plus one day, formatted with the current culture's long date pattern ("D").
        var date = DateTime.Now;
        date = date.AddDays(1);
        neewspaperDate.text = date.ToString("D");
    }

    private void LoadImage()
    {
        // Resources.Load returns null when no sprite exists at that path, which leaves the image
        // with no sprite.
        string path = "VenueImages/" + _venueArticleTexts.WinImageName;
        var img = Resources.Load(path, typeof(Sprite)) as Sprite;
        neewspaperImage.sprite = img;
    }

    /// <summary>
    /// Picks the with-name or no-name templates depending on whether the field is empty, then fills
    /// in #NUMBER#. For example, for SMALL_MALL with field text "Agent" and 351 civilians, the
    /// title becomes "Agent saves 351 customers at a local shopping mall"; with an empty field it
    /// becomes "Unlikely Hero saves 351 customers at a local shopping mall".
    /// </summary>
    private void UpdateTexts()
    {
        string title = _venueArticleTexts.TitleText;
        string body = _venueArticleTexts.BodyText;
        // Only an exactly empty field selects the no-name texts; a field holding only spaces
        // counts as a name.
        if (nameInputField.text == string.Empty)
        {
            title = _venueArticleTexts.TitleTextNoName;
            body = _venueArticleTexts.BodyTextNoName;
        }
        else
        {
            // Replace swaps every #NAME# occurrence; a template without the token is left as it
            // is.
            title = title.Replace("#NAME#", nameInputField.text);
            body = body.Replace("#NAME#", nameInputField.text);
        }
        // Applied to both variants. Bodies that lack #NUMBER#, such as BIG_SHIP's, come through
        // unchanged.
        title = title.Replace("#NUMBER#", AppState.Instance.savedOrKilledCivilians.ToString());
        body = body.Replace("#NUMBER#", AppState.Instance.savedOrKilledCivilians.ToString());


        articleTitle.text = title;
        articleBody.text = body;
    }
}
