/*
 * Drives the expert manual scene, its themes and font size, its version choice, the printable
 * manual slide of how-to-play and the manual chooser helper through Host. Each instance gets its
 * own temporary prefs path, and the cached manual version is cleared so saved values come only
 * from that path. Restart is simulated by Host.Quit, then Host.Reset with the same path.
 * OpenManual starts the intro, then the manual, and stores the scene that Field, Shown and the
 * button taps use. Assertions read private fields through Host.Get, saved values through
 * PersistentData, and logs, errors and opened URLs through the host.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenteTor.UI;
using I2.Loc;
using InControl;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J21 the expert manual (contents, pages, history, leaving), J21b themes and font size, J21c the manual
// version, J22b the printable manual on how-to-play slide 3.
public class ManualTests
{
    /// <summary>
    /// A unique file name under the temp folder for each instance keeps saved prefs from passing
    /// between tests.
    /// </summary>
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Set by OpenManual and, in one test, again after the scene is restarted; Field and Shown read
    /// from it.
    /// </summary>
    ExpertManualScene _scene;

    public ManualTests()
    {
        Host.Reset(_prefs);
        GameScenes.Register();
        // The chosen version is cached across runs; clearing it through the game makes this run read its own prefs.
        ExpertManualScene.CurrentManualVersion = ManualVersion.Undefined;
    }

    // The player arrives from the menus: the intro's persistent managers are up.
    void OpenManual(bool skipStory = true)
    {
        Host.Start(GameScenes.Intro);
        Host.Step();
        Host.Start("02d_ExpertManual");
        Host.Step();
        _scene = Object.FindObjectOfType<ExpertManualScene>();
        // With skipStory false the caller handles the opening story itself. Otherwise a tap at
        // (960, 540) and a 1.2 second run move past it.
        if (!skipStory) return;
        Host.Tap(new Vector2(960f, 540f));
        Host.Run(1.2f);
    }

    T Field<T>(string name) { return Host.Get<T>(_scene, name); }

    /// <summary>
    /// Waits 0.3 seconds after every tap so delayed button actions finish before the next
    /// assertion.
    /// </summary>
    void Tap(Component button)
    {
        Host.Tap(button.gameObject);
        Host.Run(0.3f);
    }

    /// <summary>
    /// Single throws unless exactly one module button has the id.
    /// </summary>
    ManualModuleButton Module(string id) { return Object.FindObjectsOfType<ManualModuleButton>().Single(b => b.ContentId == id); }

    /// <summary>
    /// Exactly one entry object may be active. Single fails if none or several are shown.
    /// </summary>
    ManualEntry Shown() { return Field<ManualEntry[]>("_entries").Single(e => e.gameObject.activeSelf); }

    [Fact]
    public void ContentsOpenPagesThatHistoryWalksAndCancelLeavesForTheFullGameOffer()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        // Starting from 18 module pages opened, M01 is reached three times: by tap (19), by
        // previous in history (20) and by the left bumper (21). I01, an intro page, adds nothing.
        PersistentData.SetInt("manualModulesOpened", 18);
        OpenManual(skipStory: false);
        Assert.True(Field<GameObject>("_startingStory").activeSelf);
        Host.Run(0.5f);
        Host.Tap(new Vector2(960f, 540f));
        Host.Run(1.2f);
        Assert.True(Field<GameObject>("_tableOfContentsMainContainer").activeSelf);

        Tap(Module("M01"));
        Assert.Equal("M01", Shown().EntryId);
        // The title is the translated ModulePrefix followed by Manual/M01.
        Assert.Equal(LocalizationManager.GetTranslation("Manual/ModulePrefix") + "Manual/M01", Host.Get<TextMeshProUGUI>(Shown(), "_contentTitleLabel").text);
        Assert.Equal(19, PersistentData.GetInt("manualModulesOpened", 0));
        Tap(Field<S2D_Button>("_backToContentsButton"));
        Tap(Field<S2D_Button>("_introButton"));
        Assert.Equal("I01", Shown().EntryId);
        Tap(Field<S2D_Button>("_previousInHistoryButton"));
        Assert.Equal("M01", Shown().EntryId);
        Tap(Field<S2D_Button>("_nextInHistoryButton"));
        Assert.Equal("I01", Shown().EntryId);
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        // Press comes from PlayerSteps. On the pad, the left bumper goes back in history like
        // _previousInHistoryButton.
        Press(pad.LeftBumper);
        Assert.Equal("M01", Shown().EntryId);
        Assert.Equal(21, PersistentData.GetInt("manualModulesOpened", 0));

        // The first Action2 closes the page to the contents. The second leaves the manual scene
        // still active. After 1.2 seconds, the third lands on 01i_AboutFull, logs the offer event
        // and saves 21 as the count at the last ask.
        Press(pad.Action2);
        Assert.True(Field<GameObject>("_tableOfContentsMainContainer").activeSelf);
        Press(pad.Action2);
        Assert.Equal("02d_ExpertManual", Host.ActiveScene);
        Host.Run(1.2f);
        Press(pad.Action2);

        Assert.Equal("01i_AboutFull", Host.ActiveScene);
        Assert.True(Host.Logged("Analytics.CustomEvent fullGameProposedToExpert"));
        Assert.Equal(21, PersistentData.GetInt("manualModulesOpenedLastAsk", -1));
    }

    [Fact]
    public void EveryChapterAndEveryModuleOfTheGameHasItsPage()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        OpenManual();
        // Six chapter buttons are paired with their ids, then module buttons M01 to M12 are added
        // with two-digit ids. Every page is opened and closed in turn.
        var buttons = new[] { "_introButton", "_modusOperandiButton", "_fundamentalsButton", "_appendix1Button", "_appendix2Button", "_appendix3Button" }
            .Zip(new[] { "I01", "I02", "I03", "X01", "X02", "X03" }, (button, id) => (Field<S2D_Button>(button), id)).ToList();
        buttons.AddRange(Enumerable.Range(1, 12).Select(i => ((S2D_Button)Module("M" + i.ToString("00")), "M" + i.ToString("00"))));

        foreach (var (button, id) in buttons)
        {
            Tap(button);
            Assert.Equal(id, Shown().EntryId);
            Tap(Field<S2D_Button>("_backToContentsButton"));
        }
        Assert.Equal("Modules/Module12_MusicalSymbols", Host.Get<TextMeshProUGUI>(Module("M12"), "_moduleNameLabel").text);
        // Opening all eighteen pages must log no errors.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFullGameOfferWaitsTwentyModulePagesAndTheFullGameIsNeverOffered()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        // The last ask was at 19 and 37 pages have been opened. M02 raises the count to 38, and 38
        // - 19 = 19 is under twenty, so back goes straight to 01a_Start with no offer.
        PersistentData.SetInt("manualModulesOpenedLastAsk", 19);
        PersistentData.SetInt("manualModulesOpened", 37);
        OpenManual();
        Tap(Module("M02"));
        Tap(Field<S2D_Button>("_backToContentsButton"));
        Tap(Field<S2D_Button>("_introButton"));
        Assert.Equal(38, PersistentData.GetInt("manualModulesOpened", 0));
        Tap(Field<S2D_Button>("_backButton"));
        Assert.Equal("01a_Start", Host.ActiveScene);

        // With the store set to pay, the full unlock completes within three frames and AppModel
        // reports FullUnlocked.
        UnityEngine.Purchasing.StandInStore.PayPurchases = true;
        IAP_Relay.BuyFullGameUnlock();
        Host.Step(3);
        Assert.Equal(GameUnlockType.FullUnlocked, AppModel.Instance.GameUnlockState());
        // Started without OpenManual's tap, the scene is run for 10 seconds before the module is
        // tapped. The scene field is looked up again because this is a new scene instance.
        Host.Start("02d_ExpertManual");
        Host.Run(10f);
        _scene = Object.FindObjectOfType<ExpertManualScene>();
        Tap(Module("M03"));
        Tap(Field<S2D_Button>("_backButton"));
        Assert.Equal("01a_Start", Host.ActiveScene);
        // Once the game is fully unlocked, leaving logs no offer at all.
        Assert.False(Host.Logged("fullGameProposedToExpert"));
    }

    [Fact]
    public void ThemeAndFontSizeAreSavedAndReappliedByEveryContentListener()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        OpenManual();
        ManualThemes themes = Object.FindObjectOfType<ManualThemes>();
        Tap(Field<S2D_Button>("_introButton"));
        TextMeshProUGUI header = Host.Get<TextMeshProUGUI>(Object.FindObjectOfType<ManualContent_Header>(), "_targetLabel");
        TextMeshProUGUI paragraph = Host.Get<TextMeshProUGUI>(Object.FindObjectOfType<ManualContent_Paragraph>(), "_targetLabel");
        TextMeshProUGUI label = Object.FindObjectOfType<ManualContent_SimpleLabel>().TargetLabelRef;
        // Default sizes are 40, 30 and 20 for header, paragraph and simple label.
        Assert.Equal(new[] { 40f, 30f, 20f }, new[] { header.fontSize, paragraph.fontSize, label.fontSize });

        // One step up makes the multiplier 1.1: 40 to 44, 30 to 33, 20 to 22. Values are rounded
        // to three places before comparing.
        Tap(Host.Get<S2D_Button>(themes, "_fontSizeUpButton"));
        Tap(Host.Get<S2D_Button>(themes, "_nextThemeButton"));

        Assert.Equal(new[] { 44f, 33f, 22f }, new[] { header.fontSize, paragraph.fontSize, label.fontSize }.Select(s => (float)System.Math.Round(s, 3)));
        Assert.Equal(1.1f, PersistentData.GetFloat("manualFontSize", -1f), 3);
        // Theme index 1 is named ThemeDark and gives green headers, white text and a black camera
        // background.
        Assert.Equal(1, PersistentData.GetInt("manualTheme", 0));
        Assert.Equal("Manual/ThemeDark", Host.Get<TextMeshProUGUI>(themes, "_themeNameLabel").text);
        Assert.Equal(new[] { Color.green, Color.white, Color.white }, new[] { header.color, paragraph.color, label.color });
        Assert.Equal(Color.black, Camera.main.backgroundColor);

        // After a restart with the same prefs, the intro page comes back at 33 with white text, so
        // both saved values are reapplied.
        Host.Quit();
        Host.Reset(_prefs);
        GameScenes.Register();
        OpenManual();
        Tap(Field<S2D_Button>("_introButton"));
        Assert.Equal(33f, Host.Get<TextMeshProUGUI>(Object.FindObjectOfType<ManualContent_Paragraph>(), "_targetLabel").fontSize, 3);
        Assert.Equal(Color.white, Host.Get<TextMeshProUGUI>(Object.FindObjectOfType<ManualContent_Paragraph>(), "_targetLabel").color);
        // Next theme from index 1 wraps to 0.
        Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<ManualThemes>(), "_nextThemeButton"));
        Assert.Equal(0, PersistentData.GetInt("manualTheme", -1));
    }

    // A page that is gone no longer hears the theme and font size.
    [Fact]
    public void ContentListenersOfADestroyedPageAreLeftOutOfThemeAndFontSizeChanges()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        OpenManual();
        Tap(Field<S2D_Button>("_introButton"));
        // Unity destroys objects at the end of the frame, so one step makes the page really gone
        // before the theme changes.
        Object.Destroy(Shown().gameObject);
        Host.Step();
        ManualThemes themes = Object.FindObjectOfType<ManualThemes>();
        Tap(Host.Get<S2D_Button>(themes, "_fontSizeUpButton"));
        Tap(Host.Get<S2D_Button>(themes, "_nextThemeButton"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FontSizeStepsStayWithinTheLimitsOfTheScreen()
    {
        ExpertManualScene.CurrentManualVersion = ManualVersion.SingleInput;
        OpenManual();
        ManualThemes themes = NonSpawnSingletonGO<ManualThemes>.I;
        // Eight steps down stop at 0.4 and sixteen steps up stop at 1.8.
        for (int i = 0; i < 8; i++) themes.FontSizeDown();
        Assert.Equal(0.4f, themes.CurrentFontMultiplier, 3);
        for (int i = 0; i < 16; i++) themes.FontSizeUp();
        Assert.Equal(1.8f, themes.CurrentFontMultiplier, 3);

        Host.Quit();
        Host.Reset(_prefs);
        GameScenes.Register();
        // At 1280 by 720 the saved 1.8 is loaded as 1.6 and cannot go higher, so the upper limit
        // depends on the screen.
        Host.SetScreen(1280, 720);
        OpenManual();
        themes = NonSpawnSingletonGO<ManualThemes>.I;
        Assert.Equal(1.6f, themes.CurrentFontMultiplier, 3);
        themes.FontSizeUp();
        Assert.Equal(1.6f, themes.CurrentFontMultiplier, 3);
    }

    [Fact]
    public void TheVersionMenuSavesTheChoiceAndPagesSwitchTheirLayout()
    {
        // With no saved version, after 9.5 seconds of the story the version choice is shown
        // instead of the contents.
        OpenManual(skipStory: false);
        Host.Run(9.5f);
        Assert.True(Field<GameObject>("_versionChoiceMainContainter").activeSelf);
        Assert.False(Field<GameObject>("_tableOfContentsMainContainer").activeSelf);

        Tap(Field<S2D_Button>("_multitouchVersionButton"));
        Host.Run(0.5f);
        // Multitouch is saved as 1 and single input as 0 under manualVersion.
        Assert.Equal(1, PersistentData.GetInt("manualVersion", -1));
        Assert.Equal("Manual/Multitouch", Field<TextMeshProUGUI>("_currentManualVersionLabel").text);
        Assert.True(Field<GameObject>("_tableOfContentsMainContainer").activeSelf);
        Tap(Module("M01"));
        Transform page = Shown().transform;
        // Pages switch their MultitouchOnly and SingleInputOnly children, and
        // ManualVersionAdjust_Image swaps its target image's sprite.
        Assert.True(page.Find("MultitouchOnly").gameObject.activeSelf);
        Assert.False(page.Find("SingleInputOnly").gameObject.activeSelf);
        ManualVersionAdjust_Image picture = page.GetComponentInChildren<ManualVersionAdjust_Image>();
        Assert.Same(Host.Get<Sprite>(picture, "_multitouchSprite"), Host.Get<Image>(picture, "_targetImage").sprite);

        Tap(Field<S2D_Button>("_backToContentsButton"));
        Tap(Field<S2D_Button>("_versionChoiceButton"));
        Tap(Field<S2D_Button>("_singleInputVersionButton"));
        Host.Run(0.5f);
        Assert.Equal(0, PersistentData.GetInt("manualVersion", -1));
        Assert.Equal("Manual/SingleInput", Field<TextMeshProUGUI>("_currentManualVersionLabel").text);
        Tap(Module("M01"));
        // The page and picture found earlier are still used here: reopening M01 shows the same
        // entry object with its layout switched.
        Assert.False(page.Find("MultitouchOnly").gameObject.activeSelf);
        Assert.True(page.Find("SingleInputOnly").gameObject.activeSelf);
        Assert.Same(Host.Get<Sprite>(picture, "_standardSprite"), Host.Get<Image>(picture, "_targetImage").sprite);
    }

    // How to play, moved on to its third slide (the printable manual).
    HTPSlide03Manual OpenSlide()
    {
        // Three frames let how-to-play start, and two right-arrow taps reach the third slide.
        Host.Start("01a_HowToPlay");
        Host.Step(3);
        HowToPlayScene scene = Object.FindObjectOfType<HowToPlayScene>();
        Tap(Host.Get<S2D_Button>(scene, "_rightArrow"));
        Tap(Host.Get<S2D_Button>(scene, "_rightArrow"));
        return Object.FindObjectOfType<HTPSlide03Manual>();
    }

    static List<ManualLanguageFlag> Flags(HTPSlide03Manual slide)
    {
        return Host.Get<Transform>(slide, "_flagGroup").GetComponentsInChildren<ManualLanguageFlag>().ToList();
    }

    static string FlagName(ManualLanguageFlag flag) { return Host.Get<Text>(flag, "_languageName").text; }

    [Fact]
    public void ThePrintableManualFallsBackToTheBundledListWhenTheServerCannotBeReached()
    {
        // With one input source and no server, the bundled list is loaded and the failure to reach
        // the server is logged. The flags are DEUTSCH and ENGLISH, and the main flag is ENGLISH
        // with its image enabled.
        AppModel.Instance.SetInputSourceCount(1);
        HTPSlide03Manual slide = OpenSlide();

        Assert.True(Host.Logged("Available Manuals data loaded from internal file"));
        Assert.True(Host.Logged("Cannot reach server"));
        Assert.Equal(new[] { "DEUTSCH", "ENGLISH" }, Flags(slide).Select(FlagName));
        ManualLanguageFlag main = Host.Get<ManualLanguageFlag>(slide, "_mainFlag");
        Assert.Equal("ENGLISH", FlagName(main));
        Assert.True(Host.Get<RawImage>(main, "_flagRawImage").enabled);

        // The download button opens the chosen manual's path and logs manualDownloadClicked.
        Tap(Host.Get<S2D_Button>(slide, "_downloadManualButton"));
        Assert.Equal(new[] { "https://manuals.example/storage/manuals/manual-en-1.pdf" }, Host.OpenedUrls);
        Assert.True(Host.Logged("Analytics.CustomEvent manualDownloadClicked"));
    }

    [Fact]
    public void ThePrintableManualUsesTheServersListForTheLanguageAndInputType()
    {
        const string json = "{\"data\":[{\"LanguageCode\":\"PL\",\"ManualType\":2,\"FileDownloadPath\":\"https://manuals.example/pl-2.pdf\"},"
            + "{\"LanguageCode\":\"EN\",\"ManualType\":2,\"FileDownloadPath\":\"https://manuals.example/en-2.pdf\"},"
            + "{\"LanguageCode\":\"PL\",\"ManualType\":1,\"FileDownloadPath\":\"https://manuals.example/pl-1.pdf\"}]}";
        // GameServer answers with the given list and records the requested path; using disposes it
        // after the test.
        using (GameServer server = new GameServer(json))
        {
            // Five input sources and Polish make the server's PL entry of type 2 the one opened,
            // not the PL type-1 entry.
            AppModel.Instance.SetInputSourceCount(5);
            LocalizationManager.CurrentLanguage = "Polish";
            HTPSlide03Manual slide = OpenSlide();

            Assert.Equal("/api/manuals", server.RequestedPath);
            Assert.True(Host.Logged("Available Manuals data updated form server"));
            // The server list replaces the bundled one: the flags become ENGLISH and POLSKI, and
            // POLSKI is the main flag.
            Assert.Equal(new[] { "ENGLISH", "POLSKI" }, Flags(slide).Select(FlagName));
            Assert.Equal("POLSKI", FlagName(Host.Get<ManualLanguageFlag>(slide, "_mainFlag")));
            Tap(Host.Get<S2D_Button>(slide, "_downloadManualButton"));
            Assert.Equal(new[] { "https://manuals.example/pl-2.pdf" }, Host.OpenedUrls);
        }
    }

    // The manual language picker offers the bundled manuals' languages, starting on the system's.
    [Fact]
    public void TheManualLanguagePickerShowsTheBundledManualsLanguages()
    {
        AppModel.Instance.SetInputSourceCount(1);
        Host.RegisterScene("picker", 0, new[] { typeof(ManualLanguagePicker) });
        Host.Start("picker");
        Host.Step();
        ManualLanguagePicker picker = Object.FindObjectOfType<ManualLanguagePicker>();
        TextMeshProUGUI name = Host.Get<TextMeshProUGUI>(picker, "_languageNameLabel");
        Assert.Equal("ENGLISH", name.text);
        // LanguageUp moves the picker from ENGLISH to DEUTSCH within 0.1 seconds.
        picker.LanguageUp();
        Host.Run(0.1f);
        Assert.Equal("DEUTSCH", name.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheBestManualMatchesLanguageAndInputTypeWithEnglishAsTheFallBack()
    {
        AvailableManualsVO manuals = new AvailableManualsVO { data = new List<ManualDataVO>
        {
            new ManualDataVO { LanguageCode = "EN", ManualType = 1, FileDownloadPath = "en-1" },
            new ManualDataVO { LanguageCode = "EN", ManualType = 2, FileDownloadPath = "en-2" },
            new ManualDataVO { LanguageCode = "PT", ManualType = 1, FileDownloadPath = "pt-1" },
        } };
        // One input source with Portuguese (Brazil) picks pt-1. The list for the platform holds
        // only type-1 manuals, en-1 and pt-1, and leaves en-2 out.
        AppModel.Instance.SetInputSourceCount(1);
        LocalizationManager.CurrentLanguage = "Portuguese (Brazil)";
        Assert.Equal("pt-1", ManualVersionHelper.GetBestManual(manuals).FileDownloadPath);
        Assert.Equal(new[] { "en-1", "pt-1" }, ManualVersionHelper.ManualsForCurrentPlatform(manuals).Select(m => m.FileDownloadPath));

        // With five sources there is no PT manual of type 2, so the English one, en-2, is chosen.
        AppModel.Instance.SetInputSourceCount(5);
        Assert.Equal("en-2", ManualVersionHelper.GetBestManual(manuals).FileDownloadPath);
        // With en-2 removed no type-2 manual is left, and GetBestManual returns a fixed default
        // path. A null list gives that same default.
        manuals.data.RemoveAt(1);
        Assert.Equal("https://manuals.example/manual", ManualVersionHelper.GetBestManual(manuals).FileDownloadPath);
        Assert.Equal("https://manuals.example/manual", ManualVersionHelper.GetBestManual(null).FileDownloadPath);
    }
}
