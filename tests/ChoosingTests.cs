/*
 * Drives the difficulty-select scenes, the custom game wizard and the retry buttons of the lose
 * and win-secondary scenes by tapping their buttons. It then checks the shared AppState, the prefs
 * counters and logged analytics lines. The constructor puts back the AppState fields these tests
 * change, so one test's choices do not carry into the next. Tests start scenes with Open, tap with
 * Tap or TapIn, and check each game start with AssertGame. Paid modes are reached only after
 * BuyFullGame.
 */
using System.Linq;
using FenteTor.UI;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// J3 difficulty select, J4 custom game wizard, J19 retry.
public class ChoosingTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test. Assertions
    /// such as Assert.Empty on customModulesList then start from a known state.
    /// </summary>
    public ChoosingTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState.Instance.customModulesList.Clear();
        AppState.Instance.useCustomModules = false;
        AppState.Instance.reviewJustAskedFor = false;
        AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
    }

    // The full game as a player gets it: the store (from the intro) set to pay, and a purchase through the relay.
    static void BuyFullGame()
    {
        Host.Start(GameScenes.Intro);
        Host.Step(2);
        // Set before the buy so the store pays it. The assertion below checks that the unlock
        // reached AppModel.
        StandInStore.PayPurchases = true;
        IAP_Relay.BuyFullGameUnlock();
        Host.Step(2);
        Assert.Equal(GameUnlockType.FullUnlocked, AppModel.Instance.GameUnlockState());
    }

    /// <summary>
    /// Steps once after the start so the scene's start-up code has run before anything is tapped.
    /// </summary>
    static void Open(string scene)
    {
        Host.Start(scene);
        Host.Step();
    }

    /// <summary>
    /// Host.Get reads the S2D_Button held by owner under the given member name. The half second of
    /// run time lets the button's action and any scene change happen before the caller asserts.
    /// </summary>
    static void Tap(Object owner, string button)
    {
        Host.Tap(Host.Get<S2D_Button>(owner, button).gameObject);
        Host.Run(0.5f);
    }

    /// <summary>
    /// T may be a base type such as SceneManagerBase, so one loop can tap the same button name in
    /// both difficulty scenes.
    /// </summary>
    static void TapIn<T>(string button) where T : Object { Tap(Object.FindObjectOfType<T>(), button); }

    /// <summary>
    /// A started game shows as the loading scene being active, with sceneToLoad naming the bomb
    /// scene. Module and time difficulty are checked apart because the wizard can set them
    /// differently, for example Beginner modules with Normal time.
    /// </summary>
    static void AssertGame(string scene, ModulesDifficulty modules, TimeDifficulty time, bool ranked)
    {
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        Assert.Equal(scene, AppState.Instance.sceneToLoad);
        Assert.Equal(modules, AppState.Instance.currentModuleDifficulty);
        Assert.Equal(time, AppState.Instance.currentTimeDifficulty);
        Assert.Equal(ranked, AppState.Instance.isRankedGame);
    }

    [Fact]
    public void F2PBeginnerClearsTheCustomSetupCountsTheGameAndStartsARankedBeginnerGame()
    {
        // The custom setup is filled and distractions are turned off first, so the asserts can
        // show that a beginner start undoes both.
        AppState.Instance.customModulesList.Add(new ModuleDeffinition("_Prefabs/ModuleType1", ModuleDifficultyFlag.Normal, ""));
        AppState.Instance.useCustomModules = true;
        AppState.Instance.distractionEnabled = false;
        // With two games counted before, the start makes it 3, which the analytics line reports as
        // gameNumber=3.
        PrefsManager.SetTotalGamesStartedCount(2);
        Open("01c_DifficultySelect_F2P");

        TapIn<DifficultySelectScene_F2P>("_beginnerButton");

        AssertGame("02a_MainBeginner", ModulesDifficulty.Beginner, TimeDifficulty.Beginner, true);
        Assert.Empty(AppState.Instance.customModulesList);
        Assert.False(AppState.Instance.useCustomModules);
        Assert.True(AppState.Instance.distractionEnabled);
        Assert.Equal(3, PrefsManager.GetTotalGamesStartedCount());
        Assert.True(Host.Logged("Analytics.CustomEvent gameStarted {moduleDifficulty=Beginner, gameNumber=3}"));
    }

    [Fact]
    public void LockedModesLeadToTheFullVersionOfferWhileTutorialStaysOpen()
    {
        // Each pair is a mode locked before purchase; each tap must open 01i_AboutFull instead of
        // a game.
        foreach (var (scene, button) in new[] { ("01c_DifficultySelect_F2P", "_normalButton"), ("01c_DifficultySelect_F2P", "_expertButton"),
            ("01c_DifficultySelect_F2P", "_customButton"), ("01c_DifficultySelect_Premium", "_beginnerButton"), ("01c_DifficultySelect_Premium", "_normalButton"),
            ("01c_DifficultySelect_Premium", "_expertButton"), ("01c_DifficultySelect_Premium", "_customButton") })
        {
            // Reset every round so the assert below shows that this tap, not an earlier one, set
            // the back scene to DifficultyScene.
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
            Open(scene);

            TapIn<SceneManagerBase>(button);

            Assert.Equal("01i_AboutFull", Host.ActiveScene);
            Assert.Equal(FullInfoBackScene.DifficultyScene, AppState.Instance.fullInfoBackScene);
        }
        // None of the locked taps counted a game.
        Assert.Equal(0, PrefsManager.GetTotalGamesStartedCount());

        // Tutorial stays open on the Premium scene and starts an unranked game.
        Open("01c_DifficultySelect_Premium");
        TapIn<DifficultySelectScene_Premium>("_tutorialButton");

        AssertGame("02a_MainBeginner", ModulesDifficulty.Tutorial, TimeDifficulty.Beginner, false);
    }

    [Fact]
    public void AfterAPurchaseEveryModeStartsAndCustomOpensTheWizard()
    {
        BuyFullGame();
        Open("01c_DifficultySelect_F2P");
        TapIn<DifficultySelectScene_F2P>("_normalButton");
        // The normal start is the first counted game, so the expert start that follows logs
        // gameNumber=2.
        AssertGame("02b_MainNormal", ModulesDifficulty.Normal, TimeDifficulty.Normal, true);

        Open("01c_DifficultySelect_Premium");
        TapIn<DifficultySelectScene_Premium>("_expertButton");
        AssertGame("02c_MainExpert", ModulesDifficulty.Expert, TimeDifficulty.Expert, true);
        Assert.True(Host.Logged("Analytics.CustomEvent gameStarted {moduleDifficulty=Expert, gameNumber=2}"));

        Open("01c_DifficultySelect_Premium");
        TapIn<DifficultySelectScene_Premium>("_customButton");
        Assert.Equal("01g_CustomDifficultyWizzard", Host.ActiveScene);
    }

    /// <summary>
    /// Pickers in slot order, read from the wizard's controller.
    /// </summary>
    static SlotModulePicker[] Slots { get { return Object.FindObjectOfType<SlotModulesPickersController>().SlotModulePickers; } }

    /// <summary>
    /// A slot without a fixed module reads as "random".
    /// </summary>
    static string[] Picked { get { return Slots.Select(s => s.currentModule.LoadPath).ToArray(); } }

    [Fact]
    public void WizardBuildsTheCustomGameFromItsPickers()
    {
        BuyFullGame();
        Open("01g_CustomDifficultyWizzard");
        CustomWizzardScene wizard = Object.FindObjectOfType<CustomWizzardScene>();

        // From its first setting, the count picker's right arrow selects 02b_MainNormal. The start
        // below shows that these three taps give that scene, Normal time and distractions off.
        Tap(Host.Get<CustomNoOfModulesPicker>(wizard, "_noOfModulesPicker"), "_rightArrow");
        Tap(Host.Get<CustomTimeDiffPicker>(wizard, "_timeDiffPicker"), "_rightArrow");
        Tap(Host.Get<CustomDistractionsEnabledPicker>(wizard, "_distractionPicker"), "_leftArrow");
        // Slot 0 lands on ModuleType1, so slot 1 lands on ModuleType2, as ModuleType1 is held.
        // Left on slot 3 gives ModuleType12. After its tap, slot 4 still reads random at this slot
        // count.
        Tap(Slots[0], "_rightArrow");
        Tap(Slots[1], "_rightArrow");
        Tap(Slots[3], "_leftArrow");
        Tap(Slots[4], "_rightArrow");
        Assert.Equal(new[] { "_Prefabs/ModuleType1", "_Prefabs/ModuleType2", "random", "_Prefabs/ModuleType12", "random", "random" }, Picked);

        Tap(wizard, "_startButton");

        // Modules stay Beginner while time follows the time picker, and the game is unranked.
        AssertGame("02b_MainNormal", ModulesDifficulty.Beginner, TimeDifficulty.Normal, false);
        Assert.False(AppState.Instance.distractionEnabled);
        Assert.True(AppState.Instance.useCustomModules);
        var modules = AppState.Instance.customModulesList.Select(m => m.LoadPath).ToList();
        // The three fixed picks lead the list in slot order. The list then holds twelve distinct
        // load paths in all, and it is game 1 because the purchase counted none.
        Assert.Equal(new[] { "_Prefabs/ModuleType1", "_Prefabs/ModuleType2", "_Prefabs/ModuleType12" }, modules.Take(3));
        Assert.Equal(12, modules.Distinct().Count());
        Assert.Equal(12, modules.Count);
        Assert.True(Host.Logged("Analytics.CustomEvent gameStarted {moduleDifficulty=custom, gameNumber=1}"));
    }

    [Fact]
    public void SlotPickersSkipModulesTakenByOtherSlotsAndFewerSlotsResetTheRestToRandom()
    {
        // No purchase here: the wizard is opened directly.
        Open("01g_CustomDifficultyWizzard");
        CustomNoOfModulesPicker count = Host.Get<CustomNoOfModulesPicker>(Object.FindObjectOfType<CustomWizzardScene>(), "_noOfModulesPicker");
        // Left from the first setting wraps to the expert scene, and the sweep below runs with
        // that count.
        Tap(count, "_leftArrow");
        Assert.Equal("02c_MainExpert", count.CurrentSceneSelected);

        // Fourteen rounds move every slot, right on even rounds and left on odd ones. After each
        // round, no two non-random slots may share a module.
        for (int step = 0; step < 14; step++)
        {
            foreach (SlotModulePicker slot in Slots) Tap(slot, step % 2 == 0 ? "_rightArrow" : "_leftArrow");
            string[] modules = Picked.Where(m => m != "random").ToArray();
            Assert.Equal(modules.Length, modules.Distinct().Count());
        }
        // Left on the last slot must land on a module, not stay random.
        Tap(Slots[5], "_leftArrow");
        Assert.NotEqual("random", Picked[5]);

        // Right from expert wraps to beginner, which resets slots 3 to 5 to random. A right tap on
        // slot 4 then still leaves it random.
        Tap(count, "_rightArrow");
        Assert.Equal("02a_MainBeginner", count.CurrentSceneSelected);
        Assert.Equal(new[] { "random", "random", "random" }, Picked.Skip(3));
        Tap(Slots[4], "_rightArrow");
        Assert.Equal("random", Picked[4]);
    }

    // The lose and win-secondary scenes as far as retry needs them: their try-again button placed.
    static void AfterGameScenes()
    {
        // Each scene's setup gives the main camera an S2D_Raycaster so taps reach buttons, then
        // places the scene's try-again button.
        foreach (var (name, index, type) in new[] { ("03b_Lose", 18, typeof(LoseScene)), ("03a_WinSecondary", 17, typeof(WinSecondaryScene)) })
            Host.RegisterScene(name, index, new[] { type }, () =>
            {
                Camera.main.gameObject.AddComponent<S2D_Raycaster>();
                GameScenes.Place(Host.Get<S2D_Button>(Object.FindObjectOfType(type), "_tryAgainButton"));
            });
        // Retry reloads whatever sceneToLoad names, so a Normal game is set up as the last one
        // played.
        AppState.Instance.sceneToLoad = "02b_MainNormal";
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Normal;
    }

    [Fact]
    public void RetryOffersTheFullVersionOnceToAReviewedDemoThenReplaysTheSameGame()
    {
        AfterGameScenes();
        // For a demo marked reviewed, the first retry opens the full-version offer with the back
        // scene set to LoadingScene. It still counts the game and logs its start as game 1.
        PersistentData.SetBool("wasReviewed", true);
        Host.Start(GameScenes.Intro);
        Host.Step(2);
        Open("03b_Lose");

        TapIn<LoseScene>("_tryAgainButton");

        Assert.Equal("01i_AboutFull", Host.ActiveScene);
        Assert.Equal(FullInfoBackScene.LoadingScene, AppState.Instance.fullInfoBackScene);
        Assert.Equal(1, PrefsManager.GetTotalGamesStartedCount());
        Assert.True(Host.Logged("Analytics.CustomEvent gameStarted {moduleDifficulty=Normal, gameNumber=1}"));
        // Five seconds pass before the back tap, which then goes on to the loading scene.
        Host.Run(5f);
        Tap(Object.FindObjectOfType<AboutFullScene>(), "_backButton");
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);

        // The second retry, from the win-secondary scene, does not show the offer again. It loads
        // the same Normal scene and counts game 2.
        Open("03a_WinSecondary");
        TapIn<WinSecondaryScene>("_tryAgainButton");

        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        Assert.Equal("02b_MainNormal", AppState.Instance.sceneToLoad);
        Assert.Equal(2, PrefsManager.GetTotalGamesStartedCount());
    }

    [Fact]
    public void RetryGoesStraightToTheGameForANotReviewedDemoAndRightAfterAReviewAsk()
    {
        // Not reviewed, so retry goes straight to loading.
        AfterGameScenes();
        Open("03a_WinSecondary");
        TapIn<WinSecondaryScene>("_tryAgainButton");
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);

        // Reviewed, but a review was just asked for: retry still goes straight to loading and
        // clears the flag. That is why each round sets the flag again.
        PersistentData.SetBool("wasReviewed", true);
        foreach (string scene in new[] { "03b_Lose", "03a_WinSecondary" })
        {
            AppState.Instance.reviewJustAskedFor = true;
            Open(scene);

            TapIn<SceneManagerBase>("_tryAgainButton");

            Assert.Equal("01h_LoadingScene", Host.ActiveScene);
            Assert.False(AppState.Instance.reviewJustAskedFor);
        }
    }
}
