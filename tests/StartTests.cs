/*
 * Checks the launch path from intro to splash to tutorial or menu, the first-run report and saved
 * language, and stored progress. Each test keeps its prefs at one temporary path. A Quit followed
 * by a second Reset or launch therefore reads back what the first one wrote.
 */
using System.IO;
using I2.Loc;
using StandIn;
using Xunit;

// J1 start (intro movie, splash, first-run config) and J29 saved progress.
public class StartTests
{
    /// <summary>
    /// Set once per instance; xUnit makes one instance per test, so the two launches in a test
    /// share prefs and other tests do not.
    /// </summary>
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));

    void Launch()
    {
        Host.Reset(_prefs);
        GameScenes.Register();
        Host.Start(GameScenes.Intro);
    }

    [Fact]
    public void IntroFallsBackToTheSplashWhichSendsAFirstRunToHowToPlay()
    {
        Launch();
        // The intro is still on at 9 seconds and the splash at 11. By 15 seconds a first run has
        // reached HowToPlay, in that order.
        Host.Run(9f);
        Assert.Equal(GameScenes.Intro, Host.ActiveScene);

        Host.Run(2f);
        Assert.Equal(GameScenes.Splash, Host.ActiveScene);

        Host.Run(4f);
        Assert.Equal(new[] { GameScenes.Intro, GameScenes.Splash, "01a_HowToPlay" }, Host.Scenes);
    }

    [Fact]
    public void SplashSendsAPlayerWhoSawTheTutorialToTheMainMenu()
    {
        Launch();
        // Set after the intro starts but before the splash chooses where to go.
        PersistentData.SetBool("tutorialViewed", true);

        Host.Run(15f);

        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    [Fact]
    public void FirstLaunchIsReportedOnceAndTheLanguageIsSavedOnce()
    {
        Launch();
        Host.Step();
        Assert.True(Host.Logged("Analytics.CustomEvent firstGameLaunched"));
        Assert.Equal("English", PersistentData.GetString("selected_language", "undefined"));
        PersistentData.SetString("selected_language", "German");
        // Quit saves the prefs so the second launch starts from them.
        Host.Quit();

        Launch();
        Host.Step();

        // The second launch is not reported as first, and it uses the saved language, not the
        // default.
        Assert.False(Host.Logged("firstGameLaunched"));
        Assert.Equal("German", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void ProgressIsReadBackAfterARestartAndTheResetClearsIt()
    {
        Host.Reset(_prefs);
        PrefsManager.SetTotalSavedCivilians(120);
        PrefsManager.SetTotalLostCivilians(30);
        PrefsManager.SetBestTime(TimeDifficulty.Normal, 95.5f);
        PrefsManager.SetTotalGamesWonCount(2);
        PrefsManager.SetTotalGamesStartedCount(4);
        Host.Quit();

        Host.Reset(_prefs);
        Assert.Equal(120, PrefsManager.GetTotalSavedCivilians());
        Assert.Equal(30, PrefsManager.GetTotalLostCivilians());
        Assert.Equal(95.5f, PrefsManager.GetBestTime(TimeDifficulty.Normal));
        // A difficulty with no best time reads as 0.
        Assert.Equal(0f, PrefsManager.GetBestTime(TimeDifficulty.Expert));
        Assert.Equal(2, PrefsManager.GetTotalGamesWonCount());
        Assert.Equal(4, PrefsManager.GetTotalGamesStartedCount());

        PrefsManager.ResetAllPlayerPrefs();
        Assert.Equal(0, PrefsManager.GetTotalSavedCivilians());
        Assert.Equal(0, PrefsManager.GetTotalGamesStartedCount());
    }
}
