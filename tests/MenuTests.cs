/*
 * These tests drive the menu scenes through the StandIn host. Each test starts a scene and steps
 * one frame so its objects exist, then touches buttons by their field names. It then checks the
 * active scene, the opened URLs, the logged analytics lines and the saved prefs.
 * AppState.Instance, PersistentData, PrefsManager and the host's logs are shared across steps
 * within a test. The constructor resets them so no test sees another's state. Remote settings are
 * supplied only inside a disposable RemoteSettingsFile scope.
 */
using System.Linq;
using FenteTor.UI;
using I2.Loc;
using InControl;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// J2 main menu, J5 loading, J20 stats, J22 how to play, J23 settings, J27 credits.
public class MenuTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. Clearing
    /// sceneToLoad means any assertion on it sees only what that test's touches set.
    /// </summary>
    public MenuTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState.Instance.sceneToLoad = "";
    }

    /// <summary>
    /// One step lets the scene's objects start before the lookup. The first object of type T found
    /// is returned.
    /// </summary>
    static T Scene<T>(string name) where T : Object
    {
        Host.Start(name);
        Host.Step();
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// The button is read from the owner's member of that name, so the name must match the field,
    /// not the GameObject. Running 0.3 s passes the 0.2 s delay, so the action has happened before
    /// the caller asserts.
    /// </summary>
    static void Touch(Object owner, string button)
    {
        // A button acts once its action delay (0.2 s) has passed.
        Host.Tap(Host.Get<S2D_Button>(owner, button).gameObject);
        Host.Run(0.3f);
    }

    /// <summary>
    /// Only meaningful once the decipher has finished. Callers run time (2 s here) before reading
    /// the label.
    /// </summary>
    static string Text(MenuElementDecipher label)
    {
        return label.GetComponentInChildren<TextMeshProUGUI>().text;
    }

    [Fact]
    public void MainMenuButtonsLoadTheirScenes()
    {
        // Each pair is a button field and the scene that touching it must make active.
        var buttons = new (string button, string scene)[] { ("_playAsHeroButton", "01c_DifficultySelect_F2P"), ("_playAsExpertButton", "01h_LoadingScene"),
            ("_howToPlayButton", "01a_HowToPlay"), ("_statsButton", "01e_Stats"), ("_settingsButton", "01b_Settings"), ("_aboutFullButton", "01i_AboutFull") };
        foreach (var (button, scene) in buttons)
        {
            // The start scene is restarted on every pass because the previous touch has left it.
            Touch(Scene<MainMenuScene>("01a_Start"), button);
            Assert.Equal(scene, Host.ActiveScene);
        }
        // These values come from the expert button; the later buttons in the list leave them as
        // they are.
        Assert.Equal("02d_ExpertManual", AppState.Instance.sceneToLoad);
        Assert.Equal(FullInfoBackScene.StartScene, AppState.Instance.fullInfoBackScene);
        Assert.True(Host.Logged("Analytics.CustomEvent inGameManualOpened"));
    }

    [Fact]
    public void MainMenuOpensTheCommunityLinksAndHidesQuitAndTheEmptyNotification()
    {
        MainMenuScene menu = Scene<MainMenuScene>("01a_Start");

        // All five touches happen on the one menu instance. Without remote settings the
        // notification button opens nothing, so only four URLs are expected, in touch order.
        foreach (string button in new[] { "_facebookButton", "_twitterButton", "_discordButton", "_discordFindPlayersButton", "_notificationButton" }) Touch(menu, button);

        Assert.Equal(new[] { "https://www.facebook.com/examplegame/", "https://twitter.com/example_game", "https://www.game-site.example/discord",
            "https://www.game-site.example/findplayers" }, Host.OpenedUrls);
        Assert.True(Host.Logged("Analytics.CustomEvent findPartnersClicked"));
        // With no notification text, the notification area stays hidden.
        Assert.False(Host.Get<GameObject>(menu, "_notificationArea").activeSelf);
        Assert.False(Host.Get<S2D_Button>(menu, "_quitButton").gameObject.activeSelf);
        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    [Fact]
    public void TheRemoteNotificationShowsItsTextAndOpensItsLink()
    {
        // The using scope removes the remote settings when the test ends.
        using (new RemoteSettingsFile("""{ "NOTIFICATION_TEXT": "Tournament tonight", "NOTIFICATION_URL": "https://www.game-site.example/tournament" }"""))
        {
            MainMenuScene menu = Scene<MainMenuScene>("01a_Start");
            Assert.True(Host.Get<GameObject>(menu, "_notificationArea").activeSelf);
            Assert.Equal("Tournament tonight", Host.Get<TextMeshProUGUI>(menu, "_notificationText").text);
            // The same remote text must reach both the menu's field and the MainScreenNotification
            // label.
            Assert.Equal("Tournament tonight", Host.Get<TextMeshProUGUI>(Object.FindObjectOfType<MainScreenNotification>(), "_textLabel").text);

            Touch(menu, "_notificationButton");

            Assert.Equal(new[] { "https://www.game-site.example/tournament" }, Host.OpenedUrls);
            Assert.True(Host.Logged("Analytics.CustomEvent notificationTextClicked"));
        }
    }

    [Fact]
    public void LoadingSceneLoadsTheTargetOnceTheDecipherEnds()
    {
        AppState.Instance.sceneToLoad = "01e_Stats";
        Scene<LoadingScene>("01h_LoadingScene");
        // At 0.5 s the loading scene is still active. At 2.0 s in total the target scene has been
        // loaded.
        Host.Run(0.5f);
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);

        Host.Run(1.5f);

        Assert.Equal("01e_Stats", Host.ActiveScene);
    }

    [Fact]
    public void StatsShowTheSavedBestTimesAndCivilianTotals()
    {
        // 83.25 s is 1 minute and 23.25 s, shown as "01:23.250". The expert time is never set, so
        // it shows the dash placeholder.
        PrefsManager.SetBestTime(TimeDifficulty.Beginner, 83.25f);
        PrefsManager.SetTotalSavedCivilians(120);
        PrefsManager.SetTotalLostCivilians(30);

        Scene<StatsScene>("01e_Stats");
        Host.Run(2f);

        BestTimesDisplay times = Object.FindObjectOfType<BestTimesDisplay>();
        CivilianInfoDisplay civilians = Object.FindObjectOfType<CivilianInfoDisplay>();
        Assert.Equal("01:23.250", Text(times.normalBestTime));
        Assert.Equal(" — — — — — —", Text(times.expertBestTime));
        Assert.Equal("120", Text(civilians.savedCiviliansLabed));
        Assert.Equal("30", Text(civilians.lostCiviliansLabel));
    }

    /// <summary>
    /// A slide counts as shown when its main content fader is visible.
    /// </summary>
    static bool Shown(HTPSlide slide)
    {
        return Host.Get<S2D_SHB_FadeInOut>(slide, "_mainContentFader").IsVisible;
    }

    [Fact]
    public void FirstRunOfHowToPlayHidesBackAndPlayAsHeroStartsTheTutorialGame()
    {
        Scene<DevicesManager>(GameScenes.Intro);
        HowToPlayScene scene = Scene<HowToPlayScene>("01a_HowToPlay");
        var slides = Host.Get<System.Collections.Generic.List<HTPSlide>>(scene, "_slides");
        Assert.False(Host.Get<S2D_Button>(scene, "_backButton").gameObject.activeSelf);
        // With tutorialViewed unset, back is hidden and only the first of the four slides is
        // visible.
        Assert.Equal(new[] { true, false, false, false }, slides.Select(Shown));

        Touch(scene, "_rightArrow");
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        PlayerSteps.Press(pad.Action1);
        Touch(scene, "_leftArrow");
        // After the right arrow, the pad's Action1 press and the left arrow, slide 1 is expected
        // to still be the one shown.
        Assert.Equal(new[] { false, true, false, false }, slides.Select(Shown));

        Touch(scene, "_playAsHeroButton");

        Assert.True(PersistentData.GetBool("tutorialViewed"));
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        Assert.Equal("02a_MainBeginner", AppState.Instance.sceneToLoad);
        Assert.Equal(ModulesDifficulty.Tutorial, AppState.Instance.currentModuleDifficulty);
        // This is the first game started, so gameNumber is 1.
        Assert.True(Host.Logged("Analytics.CustomEvent gameStarted {moduleDifficulty=Tutorial, gameNumber=1}"));
    }

    [Fact]
    public void HowToPlayAfterTheTutorialDropsTheManualSlideAndLeadsToTheMenuOrTheManual()
    {
        PersistentData.SetBool("tutorialViewed", true);
        PrefsManager.SetTotalGamesStartedCount(1);
        HowToPlayScene scene = Scene<HowToPlayScene>("01a_HowToPlay");
        Assert.True(Host.Get<S2D_Button>(scene, "_backButton").gameObject.activeSelf);
        // Once the tutorial has been viewed, three slides remain instead of four.
        Assert.Equal(3, Host.Get<System.Collections.Generic.List<HTPSlide>>(scene, "_slides").Count);
        scene.OnRepeatedMovement(new Vector2(1f, 0f), null);
        // A rightward repeated movement is expected to leave the index at 0.
        Assert.Equal(0, Host.Get<int>(scene, "_currentSlideIndex"));

        // After the tutorial, play-as-hero returns to the start scene rather than loading a game.
        Touch(scene, "_playAsHeroButton");
        Assert.Equal("01a_Start", Host.ActiveScene);

        Touch(Scene<HowToPlayScene>("01a_HowToPlay"), "_playAsExpertButton");
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        Assert.Equal("02d_ExpertManual", AppState.Instance.sceneToLoad);
    }

    [Fact]
    public void SettingsSaveThePickedLanguageAndInputModeOnLeaving()
    {
        // Five input sources make the input mode group visible and select MultiInput.
        AppModel.Instance.SetInputSourceCount(5);
        SettingsScene settings = Scene<SettingsScene>("01b_Settings");
        LanguagePicker language = Object.FindObjectOfType<LanguagePicker>();
        Host.Run(2f);
        Assert.Equal("English", Text(Host.Get<MenuElementDecipher>(language, "_languageNameDecipher")));
        Assert.True(Host.Get<GameObject>(settings, "_inputModeGroup").activeSelf);
        Assert.False(Host.Get<GameObject>(settings, "_restoreGroup").activeSelf || Host.Get<GameObject>(settings, "_vSyncGroup").activeSelf);

        InputModePicker inputMode = Object.FindObjectOfType<InputModePicker>();
        Assert.Equal("Settings/MultiInput", Text(Host.Get<MenuElementDecipher>(inputMode, "_currentValueDecipher")));

        Touch(language, "_rightArrow");
        // The left arrow moves MultiInput to SingleInput, which is saved as an inputPointsCount of
        // 1.
        Touch(inputMode, "_leftArrow");
        Host.Run(2f);
        Assert.Equal("Français", Text(Host.Get<MenuElementDecipher>(language, "_languageNameDecipher")));
        Assert.Equal("Settings/SingleInput", Text(Host.Get<MenuElementDecipher>(inputMode, "_currentValueDecipher")));
        // Language and input mode are only checked as saved after leaving through the back button.
        Touch(settings, "_backButton");

        Assert.Equal("01a_Start", Host.ActiveScene);
        Assert.Equal("French", PersistentData.GetString("selected_language", ""));
        Assert.Equal("French", LocalizationManager.CurrentLanguage);
        Assert.Equal(1, PersistentData.GetInt("inputPointsCount"));
    }

    [Fact]
    public void CreditsShowTheVersionPrivacyFailsQuietlyAndFeedbackAsksForARating()
    {
        // The credits button is found by child name, not by a field, so it is tapped directly
        // instead of through Touch.
        Host.Tap(Scene<MainMenuScene>("01a_Start").transform.Find("CreditsButton").gameObject);
        Host.Run(0.3f);
        CreditsScene credits = Object.FindObjectOfType<CreditsScene>();
        Assert.Equal("version " + Application.version, Host.Get<TextMeshProUGUI>(credits, "_versionLabel").text);

        Touch(credits, "_privacySettingsButton");
        // With no DATA_PRIVACY_URL in the remote settings, the failure is logged and no URL is
        // opened.
        Assert.True(Host.Logged("Failed to get data privacy url"));
        Assert.Empty(Host.OpenedUrls);

        Touch(credits, "_feedbackButton");
        Assert.Equal("03d_RateNoReward", Host.ActiveScene);
    }

    [Fact]
    public void ThePrivacyButtonOpensThePrivacyPageAndRefreshesTheOptOutOnReturn()
    {
        using (new RemoteSettingsFile("""{ "DATA_PRIVACY_URL": "https://privacy.example/game" }"""))
        {
            CreditsScene credits = Scene<CreditsScene>(GameScenes.Credits);

            Touch(credits, "_privacySettingsButton");
            Assert.Equal(new[] { "https://privacy.example/game" }, Host.OpenedUrls);
            Assert.False(Host.Logged("DataPrivacy.FetchOptOutStatus"));
            // The opt-out status is fetched only after the app loses focus and regains it, not
            // when the page opens.
            Host.Focus(false);
            Host.Focus(true);

            Assert.True(Host.Logged("DataPrivacy.FetchOptOutStatus"));
        }
    }
}
