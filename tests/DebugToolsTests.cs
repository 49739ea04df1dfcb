/*
 * Exercises the debug tools: the settings scene's debug buttons, and in the beginner bomb scene
 * the info panel, the hidden buttons, auto win, the effect and light buttons and the dropdowns
 * that rebuild the bomb. It also checks that a release build hides or drops these tools. The
 * constructor sets a beginner game without a custom list. Play reaches the bomb from the intro,
 * buying the full game first when asked. HUD buttons are tapped through the GUI camera with
 * TapHud.
 */
using System.Linq;
using FenteTor.GameInput;
using FenteTor.UI;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J32 debug tools: the settings scene's debug buttons, and in the bomb scenes the info panel, the hidden
// buttons, auto win, the effect and light buttons and the dropdowns that rebuild the bomb.
public class DebugToolsTests
{
    /// <summary>
    /// Beginner time and modules without a custom list, so the bomb is the regular beginner one.
    /// </summary>
    public DebugToolsTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState.Instance.currentTimeDifficulty = TimeDifficulty.Beginner;
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Beginner;
        AppState.Instance.useCustomModules = false;
    }

    // The module dropdowns list all twelve modules; with the full game the bomb's pool holds them too.
    static void Play(bool fullGame = false)
    {
        Host.Start(GameScenes.Intro);
        Host.Step(2);
        if (fullGame)
        {
            StandInStore.PayPurchases = true;
            IAP_Relay.BuyFullGameUnlock();
            Host.Step(2);
        }
        // The bomb scene is started directly and stepped twice so it is built before the test
        // reads it.
        Host.Start("02a_MainBeginner");
        Host.Step(2);
    }

    // HUD buttons are seen by the GUI camera; a button acts after its action delay.
    static void TapHud(Component button)
    {
        // The button's world position goes through the GUI camera to a screen point, cast to
        // Vector2 for Host.Tap, so the tap lands where the button is drawn.
        Host.Tap((Vector2)GameObject.Find("GUICamera").GetComponent<Camera>().WorldToScreenPoint(button.transform.position));
        Host.Run(0.3f);
    }

    /// <summary>
    /// One name per slot in slot order, taken from the Module under each slot.
    /// </summary>
    static string[] ModuleNames() { return Find<ModulesManager>().moduleSlots.Select(s => s.GetComponentInChildren<Module>().moduleName).ToArray(); }

    /// <summary>
    /// Rows in hierarchy order, so rows[0] is the SLOT 1 row.
    /// </summary>
    static DebugSlotPickersBehaviour[] Rows(GameObject slotPickers) { return slotPickers.GetComponentsInChildren<DebugSlotPickersBehaviour>(); }

    [Fact]
    public void SettingsDebugButtonsImportTermsResetThePrefsAndOpenTheWinSceneWithOneMoreWin()
    {
        // Four wins before the reset. The shortcut afterwards leaves 1, not 5, which shows the
        // reset came first.
        PrefsManager.SetTotalGamesWonCount(4);
        PersistentData.SetBool("tutorialViewed", true);
        Host.Start("01b_Settings");
        Host.Step();
        SettingsScene settings = Find<SettingsScene>();
        foreach (string button in new[] { "_debugLocalizationDownloadButton", "_debugResetPrefsButton" })
        {
            Host.Tap(Host.Get<S2D_Button>(settings, button).gameObject);
            Host.Run(0.3f);
        }
        Assert.True(Host.Logged("Importing language data from Web..."));
        Assert.False(PersistentData.GetBool("tutorialViewed", false));
        Assert.Equal(0, PrefsManager.GetTotalGamesWonCount());

        Host.Tap(Host.Get<S2D_Button>(settings, "_debugShortcutButton").gameObject);
        Host.Run(0.3f);
        Assert.Equal("03a_Win", Host.ActiveScene);
        Assert.Equal(1, PrefsManager.GetTotalGamesWonCount());
    }

    [Fact]
    public void InTheBombTheHiddenButtonShowsTheInfoPanelTheDropdownsRebuildTheBombAndAutoWinWins()
    {
        Play(fullGame: true);
        DebugInfoPanel info = Find<OverlayBehaviour>().debugInfoPanel;
        // The panel's Image starts disabled, and the hidden quit button enables it.
        Assert.False(info.GetComponent<Image>().enabled);
        TapHud(Find<QuitHiddenButton>());
        Assert.True(info.GetComponent<Image>().enabled);
        // "Cover: (" is 8 characters, plus one index digit and ") " makes 11, so this Substring
        // length fits a single-digit cover index.
        Assert.Equal("Cover: (" + Find<MainCover>().CoverTypeIndex + ") ", info.coverInfo.text.Substring(0, 11));

        DebugGenerateButton generate = Find<DebugGenerateButton>();
        DebugSlotPickersBehaviour[] rows = Rows(generate.slotPickers);
        Assert.Equal(new[] { "SLOT 1 TYPE:", "SLOT 2 TYPE:", "SLOT 3 TYPE:" }, rows.Select(r => r.typeText.text));
        // Module dropdown values map straight across: 2, 3 and 4 give ModuleType2 to ModuleType4.
        // Battery 3 gives Battery2 and explosive 5 gives Explosive4, one less than the value.
        for (int i = 0; i < 3; i++) rows[i].typeDropdown.value = 2 + i;
        generate.batteryDropdown.value = 3;
        generate.serialDropdown.value = 2;
        generate.explosiveDropdown.value = 5;
        // The bomb is rebuilt from the dropdowns, and one step passes before its parts are read.
        generate.GenerateNewModules();
        Host.Step();
        Assert.Equal(new[] { "ModuleType2", "ModuleType3", "ModuleType4" }, ModuleNames());
        Assert.Equal("Battery: (2) Battery2", info.batteryInfo.text);
        Assert.Equal("Battery2(Clone)", Find<MainBattery>().transform.GetChild(0).name);
        Assert.Equal("KT-0937", Find<MainSerialNumber>().serialNoText.text);
        Assert.Equal("Explosive: (4) Explosive4", info.explosiveInfo.text);

        // Auto win disarms the bomb. Once the win fade reports WinAnimFinished, the win scene
        // loads.
        TapHud(Find<AutoWinButton>());
        Host.Run(6f);
        Assert.True(Host.Logged("Analytics.CustomEvent bombDisarmed"));
        GameObject.Find("WinFadePanel").SendMessage("WinAnimFinished");
        Host.Step();
        Assert.Equal("03a_Win", Host.ActiveScene);
    }

    [Fact]
    public void TheCustomModuleGeneratorSetsTheModulesOfTheNextBomb()
    {
        Play(fullGame: true);
        CustomModuleGenerator custom = Find<CustomModuleGenerator>();
        // Going to four slots and back to three leaves three picker rows.
        custom.UpdateNoOfSlots(4);
        custom.UpdateNoOfSlots(3);
        Host.Step();
        DebugSlotPickersBehaviour[] rows = Rows(custom.slotPickers);
        Assert.Equal(3, rows.Length);
        // Values 5 and 6 become the next bomb's first two modules. The third row is left as it is
        // and not checked.
        rows[0].typeDropdown.value = 5;
        rows[1].typeDropdown.value = 6;
        custom.SaveCustomModules();
        Assert.Equal("Modules saved. You can click start now...", custom.infoText.text);
        // The saved message clears after about four seconds.
        Host.Run(4.1f);
        Assert.Equal("", custom.infoText.text);

        // A fresh start of the beginner scene reads the saved list.
        Host.Start("02a_MainBeginner");
        Host.Step();
        Assert.Equal(new[] { "ModuleType5", "ModuleType6" }, ModuleNames().Take(2));
    }

    [Fact]
    public void AReleaseBuildHidesTheSettingsDebugButtonsAndRemovesTheBombsDebugTools()
    {
        // With DebugBuild false, the settings debug buttons are inactive. The bomb has no hidden
        // quit, auto win or generate button, its info panel stays hidden, and nothing is logged as
        // an error.
        Host.DebugBuild = false;
        Host.Start("01b_Settings");
        Host.Step();
        Assert.All(new[] { "_debugShortcutButton", "_debugResetPrefsButton", "_debugLocalizationDownloadButton" },
            b => Assert.False(Host.Get<S2D_Button>(Find<SettingsScene>(), b).gameObject.activeSelf));

        Play();
        Assert.Null(Find<QuitHiddenButton>());
        Assert.Null(Find<AutoWinButton>());
        Assert.Null(Find<DebugGenerateButton>());
        Assert.False(Find<OverlayBehaviour>().debugInfoPanel.GetComponent<Image>().enabled);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheInfoPanelOpensOnFixFlashlightOnlyWhileMenuIsHeldAndClosesWithTheQuitDialog()
    {
        Play();
        DebugInfoPanel info = Find<OverlayBehaviour>().debugInfoPanel;
        // Player one uses the keyboard: E fixes the flashlight and Escape opens the menu.
        PlayersManager.I.GetPlayer(PlayerNo.One).AssignKeyboardController();
        Host.Press(KeyCode.E);
        // E alone, or E after Escape was pressed and let go, leaves the panel closed.
        Host.Press(KeyCode.Escape);
        Host.Press(KeyCode.E);
        Assert.False(info.coverInfo.enabled);

        // E while Escape is held opens the panel.
        Host.KeyDown(KeyCode.Escape);
        Host.Step();
        Host.Press(KeyCode.E);
        Assert.True(info.coverInfo.enabled);
        Host.KeyUp(KeyCode.Escape);
        Host.Step();

        // The quit dialog's stay button closes the panel again.
        TapHud(Host.Get<S2D_Button>(Find<OverlayBehaviour>(), "_noStayBtn"));
        Assert.False(info.coverInfo.enabled);
    }

    [Fact]
    public void TheHiddenScreenButtonHidesTheHudAndNavIconsForTwelveSeconds()
    {
        Play();
        Camera gui = GameObject.Find("GUICamera").GetComponent<Camera>();
        // Each nav button's first child is its icon.
        GameObject[] icons = Object.FindObjectsOfType<NavButton>().Select(n => n.transform.GetChild(0).gameObject).ToArray();
        TapHud(Find<PrepareScreenHiddenButton>());
        // The hidden screen button disables the GUI camera and hides every icon. After twelve
        // seconds both come back.
        Assert.False(gui.enabled);
        Assert.All(icons, icon => Assert.False(icon.activeSelf));

        Host.Run(12f);
        Assert.True(gui.enabled);
        Assert.All(icons, icon => Assert.True(icon.activeSelf));
    }

    [Fact]
    public void EffectAndLightButtonsToggleWithTheirColourAndCycleTheLightsRenderMode()
    {
        Play();
        EffectsButtons effects = Find<EffectsButtons>();
        Grayscale grayscale = GameObject.Find("MainCamera").GetComponent<Grayscale>();
        // Each call flips the Grayscale effect: the button is white while the effect is off and
        // green while it is on.
        effects.DisableEnableGrayscale();
        Assert.False(grayscale.enabled);
        Assert.Equal(Color.white, effects.GetComponent<Image>().color);
        effects.DisableEnableGrayscale();
        Assert.True(grayscale.enabled);
        Assert.Equal(Color.green, effects.GetComponent<Image>().color);

        LightEffectsButton lights = Find<LightEffectsButton>();
        // The slider value goes to every flash light. Turning one light off turns the button
        // white.
        lights.slider.value = 0.4f;
        lights.UpdateManyLightsIntensity();
        Assert.All(lights.flashLights, l => Assert.Equal(0.4f, l.intensity));
        lights.EnableDisableLight(lights.flashLights[0].gameObject);
        Assert.False(lights.flashLights[0].gameObject.activeSelf);
        Assert.Equal(Color.white, lights.GetComponent<Image>().color);

        GameObject holder = GameObject.Find("FlashLights");
        // Each call moves to the next render mode in this order, and the label follows. After the
        // third call the lights are in Auto.
        foreach (string mode in new[] { "Important", "Not Important", "Auto" })
        {
            lights.UpdateManyLightsRederMode(holder);
            Assert.Equal(mode, lights.text.text);
        }
        Assert.Equal(LightRenderMode.Auto, lights.flashLights[1].renderMode);
    }
}
