/*
 * Plays the bomb scenes from the intro and checks how a bomb is built from the pool or a custom
 * list. It also covers the starting story, cover removal, zoom, the quit dialog, module fails and
 * disarms, the countdown and penalties, winning, the light-fail and stress distractions, and the
 * distraction switch. The constructor sets a beginner game with distractions on. Play reaches a
 * scene, may pin the light-fail time, and steps once. ModuleTimes edits the loaded demo prefabs so
 * a test can fix the time per module.
 */
using System.Linq;
using FenteTor.UI;
using InControl;
using StandIn;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J6-J10, J15, J16, J16b and J18 in the bomb scenes, reached from the intro as a player reaches them.
public class GameTests
{
    public GameTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState state = AppState.Instance;
        state.currentTimeDifficulty = TimeDifficulty.Beginner;
        state.currentModuleDifficulty = ModulesDifficulty.Beginner;
        state.useCustomModules = false;
        // Distractions start on, so DistractionEffects runs unless a test turns it off.
        state.distractionEnabled = true;
    }

    // lightFailsAt (a share of the starting time, as the scene's light fail range holds it) pins the drawn time.
    static void Play(string scene = "02a_MainBeginner", float lightFailsAt = -1f)
    {
        AfterIntro(scene);
        // Making min and max equal removes the randomness from the light-fail draw.
        if (lightFailsAt >= 0f) Find<DistractionEffects>().lightFailTimeMin = Find<DistractionEffects>().lightFailTimeMax = lightFailsAt;
        Host.Step();
    }

    // HUD buttons are seen by the GUI camera, which stays where it is when the bomb camera zooms.
    static void TapHud(Component button)
    {
        Host.Tap((Vector2)GameObject.Find("GUICamera").GetComponent<Camera>().WorldToScreenPoint(button.transform.position));
    }

    /// <summary>
    /// The Module under each slot, in slot order.
    /// </summary>
    static Module[] Modules() { return Find<ModulesManager>().moduleSlots.Select(s => s.GetComponentInChildren<Module>()).ToArray(); }

    // The demo modules' time, as their prefabs hold it.
    static void ModuleTimes(int seconds)
    {
        // ModuleType7, 9 and 12 are the beginner bomb's modules, as the first test shows, so this
        // sets the whole bomb's time.
        foreach (int i in new[] { 7, 9, 12 }) Resources.Load<GameObject>("_Prefabs/ModuleType" + i).GetComponent<Module>().normalTimeToDisarm = seconds;
    }

    [Fact]
    public void TheBombIsBuiltFromTheDemoPoolWithItsTimeCoverBatterySerialAndExplosive()
    {
        Play();

        Module[] modules = Modules();
        Assert.Equal(new[] { "ModuleType12", "ModuleType7", "ModuleType9" }, modules.Select(m => m.moduleName).OrderBy(n => n));
        // Three modules at 120 seconds each plus 25 gives 385 seconds.
        Assert.Equal(3 * 120 + 25, Find<CountDownTimer>().currentTimeLeft);
        MainCover cover = Find<MainCover>();
        // A Cover4 cover carries four screws, and any other cover carries six.
        Assert.Equal(cover.covers[cover.CoverTypeIndex].PrefabPath.Contains("Cover4") ? 4 : 6, Object.FindObjectsOfType<CoverScrew>().Length);
        Assert.Equal(1, GameObject.Find("BorderCover").transform.childCount);
        Assert.Equal(1, Find<MainBattery>().transform.childCount);
        Assert.Contains(Find<MainSerialNumber>().serialNoText.text, Find<MainSerialNumber>().serialNumbers);
        // The explosive's child is named after its type index.
        Assert.StartsWith("Explosive" + Find<InitialExplosive>().explosiveTypeIndex, Find<InitialExplosive>().transform.GetChild(0).name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnASmallScreenTheBombHoldsTheBigFontExplosive()
    {
        // An 800 by 480 screen picks the _BigFont variant of the same explosive index.
        Host.SetScreen(800, 480);
        Play();

        Assert.Equal("Explosive" + Find<InitialExplosive>().explosiveTypeIndex + "_BigFont(Clone)", Find<InitialExplosive>().transform.GetChild(0).name);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ACustomListFillsTheSlotsAndEachDifficultyGivesItsTimePerModule()
    {
        AppState.Instance.useCustomModules = true;
        // A custom list of the first six modules with Expert time: slots follow the list order and
        // the time is 6 × 45 + 25 = 295.
        AppState.Instance.customModulesList = ModuleDefinitions.ModuleListForVersionState(true).Take(6).ToList();
        AppState.Instance.currentTimeDifficulty = TimeDifficulty.Expert;
        Play("02c_MainExpert");

        Assert.Equal(Enumerable.Range(1, 6).Select(i => "ModuleType" + i), Modules().Select(m => m.moduleName));
        Assert.Equal(6 * 45 + 25, Find<CountDownTimer>().currentTimeLeft);

        AppState.Instance.useCustomModules = false;
        AppState.Instance.currentTimeDifficulty = TimeDifficulty.Normal;
        // Without the list, at Normal time, the bomb holds 4 modules with 4 × 70 + 25 = 305
        // seconds.
        Play("02b_MainNormal");
        Assert.Equal(4, Modules().Length);
        Assert.Equal(4 * 70 + 25, Find<CountDownTimer>().currentTimeLeft);
    }

    [Fact]
    public void TheStartingStoryShowsTheVenueAndCiviliansOnTheClockAndOkHandsOverToTheBomb()
    {
        // The venue is one of two. Its description key is built from its name, and the evacuation
        // text follows EvacuationAllowed.
        AppState.Instance.currentTimeDifficulty = TimeDifficulty.Expert;
        Play();
        StartingStory story = Find<StartingStory>();

        Assert.Contains(AppState.Instance.currentVenue.VenueName, new[] { "BIG_STADIUM", "HUGE_SHIP" });
        Assert.Equal("StartingStory/VENUE_" + AppState.Instance.currentVenue.VenueName + "_DESCRIPTION", story.venueDescription.GetComponent<TMPro.TextMeshProUGUI>().text);
        CivilianCasulties civilians = Find<CivilianCasulties>();
        Assert.Equal("Civilians in danger: " + (int)civilians.remainingCivilians, civilians.killCountText.text);
        Assert.Equal(AppState.Instance.currentVenue.EvacuationAllowed ? "StartingStory/EVACUATION_IN_PROGRESS" : "StartingStory/EVACUATION_IMPOSSIBLE",
            story.evacStatus.GetComponent<TMPro.TextMeshProUGUI>().text);
        // The story reveals its elements over time: not all are shown at first, but all are after
        // eight seconds.
        Assert.False(Host.Get<bool>(story, "_allElementsShown"));

        Host.Run(8f);
        Assert.True(Host.Get<bool>(story, "_allElementsShown"));
        Host.Tap(story._okButton.gameObject);
        Host.Run(2f);

        OverlayBehaviour overlay = Find<OverlayBehaviour>();
        Assert.True(overlay.StartingStoryClosed);
        // Unity's == on a destroyed object compares equal to null, so this holds once OK has
        // destroyed the story.
        Assert.True(story == null);
        Assert.False(civilians.isStartingStoryVisible);
        Assert.True(Host.Get<bool>(GameObject.Find("MainCamera").GetComponent<S2D_Raycaster>(), "_isRaycasting"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AfterTheStoryTheCounterShowsEachEvacuationStep()
    {
        AppState.Instance.currentTimeDifficulty = TimeDifficulty.Expert;
        // The venue is drawn again until it allows evacuation, which this check needs.
        do Play(); while (!AppState.Instance.currentVenue.EvacuationAllowed);
        CloseStory();
        CivilianCasulties civilians = Find<CivilianCasulties>();
        float before = civilians.remainingCivilians;

        // Three seconds later the count is lower, and the label shows it truncated to an int.
        Host.Run(3f);

        Assert.True(civilians.remainingCivilians < before);
        Assert.Equal("Civilians in danger: " + (int)civilians.remainingCivilians, civilians.killCountText.text);
    }

    [Fact]
    public void ATouchSkipsTheStoryTexts()
    {
        Play();
        StartingStory story = Find<StartingStory>();

        // A tap on the skip panel shows every element at once and enables OK.
        Host.Tap(story.skipPanel);

        Assert.True(Host.Get<bool>(story, "_allElementsShown"));
        Assert.False(story._okButton.IsDisabled);
    }

    [Fact]
    public void UnscrewingTheLastScrewStartsTheDefuseTimerAndTheCoverGoes()
    {
        Play();
        CloseStory();
        CoverScrew[] screws = Object.FindObjectsOfType<CoverScrew>();
        // Every screw but the first is taken out, and no cover removal is logged yet.
        foreach (CoverScrew screw in screws.Skip(1)) Unscrew(screw);
        Host.Step();
        Assert.False(Host.Logged("coverRemoved"));

        // The last screw is marked unscrewed and loses its collider. DestroyScrew is sent by hand,
        // then removal is logged, the level timer starts and moveAway plays. The nav button's
        // collider stays off until CoverMovedAway, after which the cover is off and empty.
        Host.Tap(screws[0].gameObject);
        Assert.True(screws[0].unScrewed);
        Assert.False(screws[0].GetComponent<BoxCollider2D>().enabled);
        screws[0].SendMessage("DestroyScrew");
        Host.Step();

        Assert.True(Host.Logged("Analytics.CustomEvent coverRemoved"));
        Assert.True(Host.Logged("Level Timer started"));
        Assert.Contains("moveAway", Host.AnimatorHistory(Find<MainCover>().GetComponent<Animator>()));
        Assert.False(GameObject.Find("NavButton").GetComponent<BoxCollider2D>().enabled);
        CoverMovedAway();
        Host.Step();
        Assert.False(Find<MainCover>().isCoverOn);
        Assert.Equal(0, Find<MainCover>().transform.childCount);
        Assert.True(GameObject.Find("NavButton").GetComponent<BoxCollider2D>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ANavButtonZoomsToItsModuleAndTheIconZoomsOut()
    {
        Play();
        CloseStory();
        RemoveCover();
        Transform camera = Camera.main.transform;
        NavButton nav = Find<ModulesManager>().moduleSlots[0].GetComponentInChildren<NavButton>();
        Module module = Modules()[0];

        // Zooming in moves the camera over the module at orthographic size 2 and puts its
        // clickable element on layer 9. Zooming out returns to x 0, size 5 and layer 2. Precision
        // 3 compares to three decimal places.
        Host.Tap(nav.gameObject);
        Host.Run(1.5f);

        Assert.Equal(nav.transform.position.x, camera.position.x, 3);
        Assert.Equal(2f, Camera.main.orthographicSize, 3);
        Assert.Equal(9, module.GetComponentInChildren<ClickableElement>().gameObject.layer);

        TapHud(Find<OverlayBehaviour>().zoomOutIcon);
        Host.Run(2f);

        Assert.Equal(0f, camera.position.x, 3);
        Assert.Equal(5f, Camera.main.orthographicSize, 3);
        Assert.Equal(2, module.GetComponentInChildren<ClickableElement>().gameObject.layer);

        // Cancel (B on a pad) zooms out too.
        Host.Tap(nav.gameObject);
        Host.Run(1.5f);
        Assert.Equal(2f, Camera.main.orthographicSize, 3);
        // A pad is attached, and Action2 is held for one step and then let go.
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        pad.Action2.SetValue(1f);
        Host.Step();
        pad.Action2.SetValue(0f);
        Host.Run(2f);
        Assert.Equal(0f, camera.position.x, 3);
        Assert.Equal(5f, Camera.main.orthographicSize, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheQuitDialogClosesOnNoAndYesEndsTheGameAsAUserQuit()
    {
        Play();
        CloseStory();
        OverlayBehaviour overlay = Find<OverlayBehaviour>();

        // No closes the dialog.
        TapHud(overlay.quitButton);
        Host.Run(0.5f);
        Assert.True(overlay.QuitDialogShown);
        TapHud(Host.Get<S2D_Button>(overlay, "_noStayBtn"));
        Host.Run(0.5f);
        Assert.False(overlay.QuitDialogShown);

        TapHud(overlay.quitButton);
        Host.Run(0.5f);
        CivilianCasulties civilians = Find<CivilianCasulties>();
        float before = civilians.remainingCivilians;
        // Yes ends the game as a user quit. savedOrKilledCivilians lands between the counts after
        // and before the tap, and the explode panel shows.
        TapHud(Host.Get<S2D_Button>(overlay, "_yesQuitBtn"));
        Host.Run(0.5f);

        Assert.True(Host.Logged("Analytics.CustomEvent gameEnded {endType=userQuit}"));
        Assert.InRange(AppState.Instance.savedOrKilledCivilians, (int)civilians.remainingCivilians, (int)before);
        Assert.True(overlay.explodePanel.gameObject.activeSelf);
        // The timer has stopped: two more seconds leave it unchanged.
        int left = Find<CountDownTimer>().currentTimeLeft;
        Host.Run(2f);
        Assert.Equal(left, Find<CountDownTimer>().currentTimeLeft);

        // LoadLooseScreen is sent by hand to the explode panel, and it loads the lose scene.
        overlay.explodePanel.SendMessage("LoadLooseScreen");
        Host.Step();
        Assert.Equal("03b_Lose", Host.ActiveScene);
    }

    [Fact]
    public void ADisarmedModuleTurnsItsIndicatorOffAndAFailureCostsTimeAndStress()
    {
        Play();
        CloseStory();
        RemoveCover();
        Module module = Modules()[0];
        DistractionEffects effects = Find<DistractionEffects>();
        Animator indicator = module.transform.parent.Find("ArmIndicator").GetComponent<Animator>();

        float stress = effects.targetStress;
        int left = Find<CountDownTimer>().currentTimeLeft;
        // Within three seconds of a fail, penalty and ticking together take 11 to 13 seconds off.
        // Stress rises by 0.05 to 0.07, and one fail is counted.
        module.ResolveDisarm(false);
        Host.Run(3f);
        Assert.Contains("disarmFail", Host.AnimatorHistory(indicator));
        Assert.InRange(Find<CountDownTimer>().currentTimeLeft, left - 13, left - 11);
        Assert.InRange(effects.targetStress - stress, 0.05f, 0.07f);
        Assert.Equal(1, module.noOfDisarmFails);

        // A success leaves the module armed at 0.4 seconds and disarmed by 0.6. armOff plays, and
        // over the next two seconds stress falls by about 0.2.
        module.ResolveDisarm(true);
        Host.Run(0.4f);
        Assert.True(module.isArmed);
        Host.Run(0.2f);
        Assert.False(module.isArmed);
        Assert.Contains("armOff", Host.AnimatorHistory(indicator));
        stress = effects.targetStress;
        Host.Run(2f);
        Assert.InRange(stress - effects.targetStress, 0.19f, 0.21f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheCountdownShowsMinutesAndSecondsAndExplodesAtZero()
    {
        // One second per module gives 3 × 1 + 25 = 28 seconds.
        ModuleTimes(1);
        Play();
        CountDownTimer timer = Find<CountDownTimer>();
        Assert.Equal(28, timer.currentTimeLeft);

        // After eight seconds, 22 to 26 are left, so the minutes read "00" and the seconds show
        // two digits.
        Host.Run(8f);
        int left = timer.currentTimeLeft;
        Assert.InRange(left, 22, 26);
        Assert.Equal("00", Find<HelperTimer>().frontDigits.text);
        Assert.Equal(left.ToString("00"), Find<HelperTimer>().backDigits.text);
        // Placeholders 2 and 3 show the tens and ones of the seconds; for 24 these are "2" and
        // "4".
        Assert.Equal((left / 10).ToString(), timer.digitPlaceholders[2].sprite.name);
        Assert.Equal((left % 10).ToString(), timer.digitPlaceholders[3].sprite.name);

        // Running past zero explodes the bomb, ends the game as exploded and logs each module as
        // not disarmed.
        Host.Run(left + 1.5f);
        Assert.True(Host.Logged("Analytics.CustomEvent bombExploded"));
        Assert.True(Host.Logged("Analytics.CustomEvent gameEnded {endType=exploded}"));
        Assert.True(Host.Logged("Analytics.CustomEvent ModuleType7 {wasModuleDisarmed=False, wasBombDisarmed=False, disarmFails=0}"));
        Assert.True(Find<OverlayBehaviour>().explodePanel.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APenaltyOverTenSecondsIsShownAndOneThatEmptiesTheTimerExplodes()
    {
        Play();
        Host.Run(6f);
        CountDownTimer timer = Find<CountDownTimer>();
        int left = timer.currentTimeLeft;

        // A 30-second penalty is over ten, so the subtraction display shows. Four seconds later
        // the timer is 30 to 34 lower.
        timer.SubtractTimeOnFail(30);
        Host.Run(1f);
        Assert.Contains("show=True", Host.AnimatorHistory(Find<TimeSubtractionDisplay>().GetComponent<Animator>()));
        Host.Run(3f);
        Assert.InRange(timer.currentTimeLeft, left - 34, left - 30);

        // A penalty equal to all the remaining time explodes the bomb within one step.
        timer.SubtractTimeOnFail(timer.currentTimeLeft);
        Host.Step();
        Assert.True(Host.Logged("Analytics.CustomEvent bombExploded"));
        Assert.True(Find<OverlayBehaviour>().explodePanel.gameObject.activeSelf);
    }

    [Fact]
    public void DisarmingEveryModuleWinsTheGame()
    {
        // The win count is read first so the check is relative to it.
        int won = PrefsManager.GetTotalGamesWonCount();
        Play();
        CloseStory();
        RemoveCover();

        foreach (Module module in Modules()) module.ResolveDisarm(true);
        Host.Run(6f);

        Assert.Equal(won + 1, PrefsManager.GetTotalGamesWonCount());
        Assert.True(Host.Logged("Analytics.CustomEvent bombDisarmed"));
        Assert.Contains("fadeIn", Host.AnimatorHistory(GameObject.Find("WinFadePanel").GetComponent<Animator>()));
        GameObject.Find("WinFadePanel").SendMessage("WinAnimFinished");
        Host.Step();
        Assert.Equal("03a_Win", Host.ActiveScene);
    }

    [Fact]
    public void TheLightFailsAtItsTimeAndTheFlashlightButtonFixesItInItsTaps()
    {
        Play(lightFailsAt: 0.93f);
        DistractionEffects effects = Find<DistractionEffects>();
        CloseStory();
        RemoveCover();
        FlashlightStatusButton flashlight = Find<FlashlightStatusButton>();
        Animator light = effects.GetComponent<Animator>();
        // The flashlight button starts on layer 5. After the light fails, it moves to the HUD
        // layer.
        Assert.Equal(5, flashlight.gameObject.layer);

        Host.Run(25f);
        Assert.Contains("lightFail1=True", Host.AnimatorHistory(light));
        Assert.Equal(GameScenes.HudLayer, flashlight.gameObject.layer);

        // One tap for each hold-timer text fixes the light and returns the button to layer 5.
        for (int i = 0; i < flashlight.holdTimerTexts.Length; i++) TapHud(flashlight);

        Assert.Equal("lightFail1=False", Host.AnimatorHistory(light).Last(h => h.StartsWith("lightFail1")));
        Assert.Equal(5, flashlight.gameObject.layer);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StressRisesToItsEffectsTheHeartBeatsFasterAndHoldingBreatheStopsThem()
    {
        // Thirty seconds per module gives stress time to build before the clock runs out.
        ModuleTimes(30);
        Play(lightFailsAt: 0f);
        CloseStory();
        StressIndicator heart = Find<StressIndicator>();
        // The pulse interval starts at 0.6 to 0.7 seconds.
        Assert.InRange(Host.Get<float>(heart, "currentPulseInterval"), 0.6f, 0.7f);

        ReduceStressButton breathe = Find<ReduceStressButton>();
        // Waits up to 80 seconds for the breathe button to reach the HUD layer. By then
        // desaturation is on and the pulse interval is 0.3 to 0.4.
        for (int i = 0; i < 80 && breathe.gameObject.layer != GameScenes.HudLayer; i++) Host.Run(1f);
        Assert.Equal(GameScenes.HudLayer, breathe.gameObject.layer);
        ColorCorrectionCurves desaturation = Camera.main.GetComponent<ColorCorrectionCurves>();
        Assert.True(desaturation.enabled);
        Assert.InRange(Host.Get<float>(heart, "currentPulseInterval"), 0.3f, 0.4f);
        Assert.Contains("pulseOnce", Host.AnimatorHistory(heart.normalPulseAnim));

        // Holding breathe half a second past its required time, then running six seconds, returns
        // it to layer 5 and turns desaturation off.
        Host.TouchBegin((Vector2)GameObject.Find("GUICamera").GetComponent<Camera>().WorldToScreenPoint(breathe.transform.position));
        Host.Run(breathe.needsToBeHeldFor + 0.5f);
        Host.TouchEnd();
        Host.Run(6f);

        Assert.Equal(5, breathe.gameObject.layer);
        Assert.False(desaturation.enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ANewGameAfterTheMenuTicksWentStartsItsTimerOnTheTicksPrefab()
    {
        Play();
        Host.Run(6f);
        // Six seconds into a game, the menu ticks instance is gone.
        Assert.True(MenuBackgroundTicks.Instance == null);

        // A new start still gets its timer running: after 7.5 seconds it is 1 to 2 seconds below
        // 385.
        Host.Start("02a_MainBeginner");
        Host.Run(7.5f);

        Assert.True(Find<CountDownTimer>().isTimerStarted);
        Assert.InRange(Find<CountDownTimer>().currentTimeLeft, 3 * 120 + 25 - 2, 3 * 120 + 25 - 1);
    }

    [Fact]
    public void WithDistractionsOffNoEffectIsChecked()
    {
        AppState.Instance.distractionEnabled = false;
        Play();
        Host.Run(6f);

        // With distractions off, the scene logs that and does not schedule CheckForEffects.
        Assert.True(Host.Logged("Distraciton effects disabled"));
        Assert.False(Find<DistractionEffects>().IsInvoking("CheckForEffects"));
    }
}
