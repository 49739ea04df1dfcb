/*
 * Plays the screens that follow a bomb game through the host: the win, secondary win and lose
 * scenes, the two rating scenes and the credits feedback. The tests check saved stats, analytics
 * log lines, opened URLs and scene changes. The constructor resets the host, registers the game's
 * scenes and sets up a ranked Beginner game in the shared AppState, and xUnit runs it before every
 * test. A scene is reached either by playing a bomb to its end with Play or by opening it straight
 * after the intro with Open. Buttons are pressed with Touch.
 */
using System.Linq;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J17 win, J17b share, J18 the lose scene, J24 rating and review.
public class AfterGameTests
{
    public AfterGameTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState state = AppState.Instance;
        state.currentTimeDifficulty = TimeDifficulty.Beginner;
        state.currentModuleDifficulty = ModulesDifficulty.Beginner;
        state.isRankedGame = true;
        state.useCustomModules = false;
        // These start cleared so the reward test can show the flow sets reviewJustAskedFor, and
        // StartScene is why the credits feedback flows end in 01a_Start.
        state.reviewJustAskedFor = false;
        state.reviewAskBackScene = ReviewAskBackScene.StartScene;
    }

    /// <summary>
    /// The expected strings compared with this are keys such as Menu/Beginner, as the label holds
    /// them here.
    /// </summary>
    static string Text(Component label) { return label.GetComponentInChildren<TextMeshProUGUI>().text; }

    // A button acts once its action delay has passed.
    static void Touch(Object owner, string button)
    {
        Host.Tap(Host.Get<S2D_Button>(owner, button).gameObject);
        // Running 0.3 s after the tap lets an assert right after Touch see the button's result,
        // such as a new active scene.
        Host.Run(0.3f);
    }

    // The bomb as a player reaches it from the intro, its starting story closed.
    static void Play()
    {
        AfterIntro("02a_MainBeginner");
        CloseStory();
    }

    // Opens a scene after the intro (which holds the lasting managers).
    static T Open<T>(string scene) where T : Object
    {
        AfterIntro(scene);
        // Scene loads apply at the end of a frame (SceneManager.ApplyPendingLoad), so one more
        // frame is stepped before the component is looked up.
        Host.Step();
        return Find<T>();
    }

    [Fact]
    public void AWonGameSavesItsStatsAndTheWinSceneWritesTheArticleBestTimeAndDifficulty()
    {
        Play();
        // The 20 s run after the screws come off puts the defuse time at 20 s or more, which the
        // 20 to 28 range below checks.
        foreach (CoverScrew screw in Object.FindObjectsOfType<CoverScrew>()) Unscrew(screw);
        Host.Run(20f);
        foreach (Transform slot in Find<ModulesManager>().moduleSlots) slot.GetComponentInChildren<Module>().ResolveDisarm(true);
        Host.Run(6f);
        // A full win is expected to save all starting civilians, so this count must match both the
        // saved total and the civiliansSaved event.
        int saved = (int)Find<CivilianCasulties>().startingCivilians;

        Assert.Equal(1, PrefsManager.GetTotalGamesWonCount());
        Assert.Equal(saved, PrefsManager.GetTotalSavedCivilians());
        Assert.InRange(AppState.Instance.lastDefuseTime, 20f, 28f);
        Assert.True(Host.Logged("Analytics.CustomEvent civiliansSaved {saved=" + saved + "}"));
        Assert.True(Host.Logged("Analytics.CustomEvent gameEnded {endType=disarmed}"));
        // The fade panel gets WinAnimFinished directly instead of time being run through its
        // animation, and the scene is checked two frames later.
        GameObject.Find("WinFadePanel").SendMessage("WinAnimFinished");
        Host.Step(2);
        Assert.Equal("03a_Win", Host.ActiveScene);

        WinNeewsfeedStory story = Find<WinNeewsfeedStory>();
        Assert.Contains(saved.ToString(), story.articleTitle.text + story.articleBody.text);
        Assert.DoesNotContain("#", story.articleTitle.text + story.articleBody.text);
        // Setting text raises only onValueChanged in this InputField, so the end of the edit is
        // raised by hand to make the story take the name and store it as playerName.
        story.nameInputField.text = "Jane Doe";
        story.nameInputField.onEndEdit.Invoke(story.nameInputField.text);
        Assert.Contains("Jane Doe", story.articleTitle.text + story.articleBody.text);
        Assert.Equal("Jane Doe", PersistentData.GetString("playerName", ""));
        Host.Run(3f);
        Assert.Equal(AppState.Instance.lastDefuseTime, PrefsManager.GetBestTime(TimeDifficulty.Beginner));
        Assert.True(Find<WinDefuseTimeDisplay>().newBestSign.activeSelf);
        WinDifficulty difficulty = Find<WinDifficulty>();
        // A ranked Beginner game shows Menu/Beginner with normalIcon, and the unranked case in
        // ASlowerRankedTime… shows Custom instead.
        Assert.Equal("Menu/Beginner", Text(difficulty.difficultyValue));
        Assert.Equal(difficulty.normalIcon, difficulty.difficultyIcon.sprite);

        Touch(Find<WinScene>(), "_continueButton");
        Assert.Equal("03a_WinSecondary", Host.ActiveScene);
        Touch(Find<WinSecondaryScene>(), "_mainMenuButton");
        Assert.Equal("01a_Start", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheArticleLinkAndTheShareButtonsOpenTheirUrlsWithTheSavedName()
    {
        PersistentData.SetString("playerName", "Jane Doe");
        AppState.Instance.savedOrKilledCivilians = 240;
        WinScene win = Open<WinScene>("03a_Win");
        // Jane%2BDoe is the name form-encoded twice: the space becomes +, then that + becomes %2B.
        string article = "https://game-news.example/daily-dramas/Jane%2BDoe-saves-240-people-at-a-local-mall";
        Assert.Equal("Jane Doe saves 240 customers at a local shopping mall", Find<WinNeewsfeedStory>().articleTitle.text);
        Assert.Equal("foto_win_shop", Find<WinNeewsfeedStory>().neewspaperImage.sprite.name);

        foreach (string button in new[] { "_readArticleButton", "_fbButton", "_twitterButton", "_emailButton" }) Touch(win, button);

        // The subject writes spaces as %20. The tweet is the subject, a line break (%0A), the tag
        // #ThemBombs (%23) and the link. The mail body is the link form-encoded once more.
        string subject = "BREAKING%3A%20Attempted%20bombing%20at%20a%20local%20mall%20thwarted%20by%20an%20unlikely%20hero%2C%20hundreds%20saved.";
        Assert.Equal(new[] { article, "https://www.facebook.com/sharer/sharer.php?u=" + article,
            "https://twitter.com/intent/tweet?text=" + subject + "%0A%23ThemBombs%0A" + article,
            "mailto:?subject=" + subject + "&body=" + System.Net.WebUtility.UrlEncode(article) }, Host.OpenedUrls);
        Assert.True(Host.Logged("Analytics.CustomEvent winArticleOpened {userLang="));
        Assert.True(Host.Logged("Analytics.CustomEvent winArticleShared {shareType=Twitter, userLang="));
    }

    [Fact]
    public void AnExplodedGameCountsItsLostAndTheLoseSceneShowsQuoteNewspaperMusicThenItsButtons()
    {
        // An earlier total of 1000 shows that this game's losses are added to the stored count,
        // not written over it.
        PrefsManager.SetTotalLostCivilians(1000);
        Play();
        CountDownTimer timer = Find<CountDownTimer>();
        // Taking away all the time left brings the clock to zero, and the bomb is expected to
        // explode within the following second.
        timer.SubtractTimeOnFail(timer.currentTimeLeft);
        Host.Run(1f);
        int lost = AppState.Instance.savedOrKilledCivilians;
        Find<OverlayBehaviour>().explodePanel.SendMessage("LoadLooseScreen");
        Host.Step(2);
        Assert.Equal("03b_Lose", Host.ActiveScene);

        LoseEffects effects = Find<LoseEffects>();
        Assert.Equal(1000 + lost, PrefsManager.GetTotalLostCivilians());
        Assert.Equal("Dr. TiNT's bomb kills " + lost, effects.loseNeewsfeed.articleTitle.text);
        Assert.Equal(AppState.Instance.currentVenue.LoseImageName, effects.loseNeewsfeed.neewspaperImage.sprite.name);
        // The quote is one of the keys Quote01Text to Quote11Text, and its author key swaps Text
        // for Author, e.g. LoseScreen/Quote07Author.
        Assert.Matches(@"^LoseScreen/Quote(0[1-9]|1[01])Text$", Text(Find<LoseQuote>().quote));
        Assert.Equal(Text(Find<LoseQuote>().quote).Replace("Text", "Author"), Text(Find<LoseQuote>().author));
        S2D_Button menu = Host.Get<S2D_Button>(Find<LoseScene>(), "_backToMainButton");
        // At 2.5 s into the lose scene the newspaper has played appear while the menu button is
        // still hidden. By 4.5 s the lose music plays and the button shows.
        Host.Run(2.5f);
        Assert.Contains("appear", Host.AnimatorHistory(effects.loseNeewsfeed.GetComponent<Animator>()));
        Assert.False(menu.gameObject.activeSelf);
        Host.Run(2f);
        Assert.Equal(effects.loseMusic, SoundManager.Instance.musicSource.clip);
        Assert.True(menu.gameObject.activeSelf);

        Touch(Find<LoseScene>(), "_backToMainButton");
        Assert.Equal("01a_Start", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AWinSkipsTheReviewAskWhileTheRemoteSwitchIsAbsent()
    {
        // This is the same win count as the next test, which does ask for a review. The only
        // difference here is that REVIEW_ASK_ENABLED is absent, and -1 below means no ask was
        // recorded.
        PrefsManager.SetTotalGamesWonCount(1);
        WinScene win = Open<WinScene>("03a_Win");
        Assert.False(Find<WinRateUsController>().rateForRewardPopup.isVisible);

        Touch(win, "_continueButton");

        Assert.Equal("03a_WinSecondary", Host.ActiveScene);
        Assert.Equal(-1, PrefsManager.GetLastReviewAskWonCount());
        Assert.False(Host.Logged("ratingPopupAutoOpened"));
    }

    [Fact]
    public void WithTheRemoteSwitchOnAWinAsksForAReviewAfterTheFirstWinButNotTheFourthAndSoDoesCreditsFeedback()
    {
        using (new RemoteSettingsFile("""{ "REVIEW_ASK_ENABLED": true }"""))
        {
            PrefsManager.SetTotalGamesWonCount(1);
            Touch(Open<WinScene>("03a_Win"), "_continueButton");
            Assert.Equal("03c_RateForReward", Host.ActiveScene);
            // The ask records the win count it happened at (1) and sends the rate scene back to
            // the win flow afterwards.
            Assert.Equal(1, PrefsManager.GetLastReviewAskWonCount());
            Assert.Equal(ReviewAskBackScene.WinScene, AppState.Instance.reviewAskBackScene);
            Assert.True(Host.Logged("Analytics.CustomEvent ratingPopupAutoOpened"));

            // With the last ask at 3 wins and a total of 4, no ask follows and continue goes
            // straight on.
            PrefsManager.SetLastReviewAskWonCount(3);
            PrefsManager.SetTotalGamesWonCount(4);
            Touch(Open<WinScene>("03a_Win"), "_continueButton");
            Assert.Equal("03a_WinSecondary", Host.ActiveScene);

            // With the switch on, credits feedback opens the rewarded rate scene. Without it, the
            // NoFromTheCredits test gets RateNoRewardScene.
            Touch(Open<CreditsScene>(GameScenes.Credits), "_feedbackButton");
            Assert.Equal("03c_RateForReward", Host.ActiveScene);
        }
    }

    [Fact]
    public void YesForARewardOpensTheReviewPageRewardsAndThanksOnReturn()
    {
        // The WinScene back scene is why accepting the reward ends in 03a_WinSecondary.
        AppState.Instance.reviewAskBackScene = ReviewAskBackScene.WinScene;
        RateForRewardScene rate = Open<RateForRewardScene>("03c_RateForReward");
        Host.Run(3f);
        Touch(rate, "_yesButton");
        Host.Run(1f);

        Touch(rate, "_giveReviewButton");

        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.app" }, Host.OpenedUrls);
        Assert.True(PersistentData.GetBool("wasReviewed", false));
        Assert.Equal(GameUnlockType.FreeWithReview, AppModel.Instance.GameUnlockState());
        Assert.True(Host.Logged("Analytics.CustomEvent reviewGiven"));
        // Losing and regaining focus stands for coming back from the opened store page, and the
        // thank-you title is expected only then.
        Host.Focus(false);
        Host.Focus(true);
        Assert.True(Host.Get<GameObject>(rate, "_thankYouTitle").activeSelf);
        Host.Run(2.5f);
        Touch(rate, "_acceptRewardButton");
        Assert.Equal("03a_WinSecondary", Host.ActiveScene);
        Assert.True(AppState.Instance.reviewJustAskedFor);
    }

    [Fact]
    public void NoFromTheCreditsFeedbackOpensTheMailRewardsAndThanksOnReturn()
    {
        Open<CreditsScene>(GameScenes.Credits);
        Touch(Find<CreditsScene>(), "_feedbackButton");
        // The press requests the rate scene, and this step lets the load apply before the scene is
        // looked up.
        Host.Step();
        RateNoRewardScene rate = Find<RateNoRewardScene>();
        Host.Run(3f);
        Touch(rate, "_noButton");
        Host.Run(1f);

        Touch(rate, "_sendEmailButton");

        // Only the start of the mail link is fixed, because the subject goes on with the game
        // version, which is not checked.
        Assert.StartsWith("mailto:feedback@studio.example?subject=Them%20Bombs%20feedback%20(game%20version%3A%20", Host.OpenedUrls.Single());
        Assert.True(PersistentData.GetBool("wasReviewed", false));
        Assert.True(Host.Logged("Analytics.CustomEvent emailFeedbackSent"));
        Host.Focus(false);
        Host.Focus(true);
        Assert.True(Host.Get<GameObject>(rate, "_thankYouTitle").activeSelf);
        Host.Run(1.5f);
        Touch(rate, "_acceptRewardButton");
        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    [Fact]
    public void LaterLeavesTheRateScenesWithoutARewardAndFocusAloneThanksNoOne()
    {
        // Both rate scenes run in one test without a host reset, and each Open loads a fresh copy
        // of its scene.
        foreach (string scene in new[] { "03c_RateForReward", "03d_RateNoReward" })
        {
            SceneManagerBase rate = Open<SceneManagerBase>(scene);
            Host.Run(3f);
            // Focus returns without any page having been opened, so no thank-you is expected.
            Host.Focus(false);
            Host.Focus(true);
            Assert.False(Host.Get<GameObject>(rate, "_thankYouTitle").activeSelf);

            Touch(rate, "_laterButton");

            Assert.Equal("01a_Start", Host.ActiveScene);
        }
        Assert.False(PersistentData.GetBool("wasReviewed", false));
    }

    [Fact]
    public void ASlowerRankedTimeKeepsTheBestAndAnUnrankedWinShowsCustom()
    {
        PrefsManager.SetBestTime(TimeDifficulty.Beginner, 100f);
        AppState.Instance.lastDefuseTime = 125.5f;
        Open<WinScene>("03a_Win");
        Host.Run(3f);
        Assert.Equal(100f, PrefsManager.GetBestTime(TimeDifficulty.Beginner));
        Assert.False(Find<WinDefuseTimeDisplay>().newBestSign.activeSelf);
        // 125.5 s is 2 min 5.5 s, shown as 02:05.500.
        Assert.Equal("02:05.500", Text(Find<WinDefuseTimeDisplay>().timeValue));

        // An unranked 50 s is faster than the stored best, yet the best stays at 100 s and the
        // difficulty reads Custom.
        AppState.Instance.isRankedGame = false;
        AppState.Instance.lastDefuseTime = 50f;
        Open<WinScene>("03a_Win");
        Host.Run(3f);
        Assert.Equal(100f, PrefsManager.GetBestTime(TimeDifficulty.Beginner));
        Assert.Equal("Menu/Custom", Text(Find<WinDifficulty>().difficultyValue));
        Assert.Equal(Find<WinDifficulty>().customIcon, Find<WinDifficulty>().difficultyIcon.sprite);
    }

    [Fact]
    public void ATouchSkipsTheLoseSequenceAtOnce()
    {
        LoseEffects effects = Open<LoseEffects>("03b_Lose");

        // One tap and one frame are expected to reach the end of the whole lose sequence:
        // newspaper shown, lose music on, try-again button visible and skip panel gone.
        Host.Tap(Find<LoseSkipPanel>().gameObject);
        Host.Step();

        Assert.Contains("appear", Host.AnimatorHistory(effects.loseNeewsfeed.GetComponent<Animator>()));
        Assert.Equal(effects.loseMusic, SoundManager.Instance.musicSource.clip);
        Assert.True(Host.Get<S2D_Button>(effects, "_tryAgainButton").gameObject.activeSelf);
        Assert.False(Find<LoseSkipPanel>() != null);
    }
}
