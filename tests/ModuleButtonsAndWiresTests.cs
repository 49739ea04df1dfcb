using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J11 blinking buttons and J12 wires, played on the bomb from their prefabs: zoom to the module, read
// what it shows, work the answer out from the manual's data as the expert would, and touch its parts.
public class ModuleButtonsAndWiresTests
{
    public ModuleButtonsAndWiresTests()
    {
        Host.Reset();
        GameScenes.Register();
        AppState state = AppState.Instance;
        state.currentTimeDifficulty = TimeDifficulty.Beginner;
        state.currentModuleDifficulty = ModulesDifficulty.Beginner;
        state.useCustomModules = false;
    }

    // Starts a beginner bomb, closes the story, takes the cover off and zooms to the module.
    static T PlayModule<T>(int inputSources) where T : Component
    {
        AppModel.Instance.SetInputSourceCount(inputSources);
        AfterIntro("02a_MainBeginner");
        CloseStory();
        RemoveCover();
        T module = Find<T>();
        ZoomTo<T>(module.transform.parent);
        return module;
    }

    static List<string> Indicator(Component module)
    {
        return Host.AnimatorHistory(module.transform.parent.Find("ArmIndicator").GetComponent<Animator>()).ToList();
    }

    // ---- J11 blinking buttons

    // The custom wizard's list with modules 1, 2 and 3 picked for the three slots.
    static ModuleType1 PlayButtons(int inputSources, TimeDifficulty time = TimeDifficulty.Beginner)
    {
        AppState.Instance.customModulesList = ModuleDefinitions.ModuleListForVersionState(true);
        AppState.Instance.useCustomModules = true;
        AppState.Instance.currentTimeDifficulty = time;
        return PlayModule<ModuleType1>(inputSources);
    }

    static string Shown(Type1Button button) { return button.myBody.sprite.name; }

    // The letter on the module, once its change clip has shown it.
    static string Letter(ModuleType1 module)
    {
        module.myLetter.SendMessage("DisplayNewLetter");
        return module.myLetter.myLetter.sprite.name;
    }

    // The manual's colours for the letter shown, in the table of the stage the time left is in.
    static string[] Colours(ModuleType1 module)
    {
        int left = Find<CountDownTimer>().currentTimeLeft;
        string table = left > module.stage2TimeleftBoundry ? module.stage1CorrectCollors : left > module.stage3TimeleftBoundry ? module.stage2CorrectCollors
            : left > module.stage4TimeleftBoundry ? module.stage3CorrectCollors : module.stage4CorrectCollors;
        return table.Split(':')["ABCDEFG".IndexOf(Letter(module))].Split('|');
    }

    // Waits until the button turns to the colour, then taps it (one input) or puts a finger on it (five).
    static void StopOn(Type1Button button, string colour, int finger = 0)
    {
        while (Shown(button) == colour) Host.Step();
        while (Shown(button) != colour) Host.Step();
        Host.TouchBegin(Host.ScreenPoint(button.gameObject), finger);
        Host.Step();
        if (AppModel.Instance.NoOfInputSources() == 1) Host.TouchEnd(finger);
        Host.Step();
    }

    [Fact]
    public void StoppingTheButtonsOnTheLettersColoursDisarmsTheBlinkingButtons()
    {
        ModuleType1 module = PlayButtons(1);
        string[] colours = Colours(module);

        for (int i = 0; i < 3; i++) StopOn(module.lightButtons[i], colours[i]);
        Assert.Equal(colours.Select(c => c + " stopped"), module.lightButtons.Select(Shown));
        Host.Run(1f);

        Assert.False(module.GetComponent<Module>().isArmed);
        Assert.Contains("armOff", Indicator(module));
        Assert.Contains("letterOff", Host.AnimatorHistory(module.myLetter.GetComponent<Animator>()));
        Assert.Equal("grey", Shown(module.lightButtons[0]));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HoldingTheButtonsOnOtherColoursFailsTheBlinkingButtons()
    {
        ModuleType1 module = PlayButtons(5);

        for (int i = 0; i < 3; i++) StopOn(module.lightButtons[i], "grey", i);
        Assert.All(module.lightButtons, button => Assert.Equal("grey stopped", Shown(button)));
        Host.Run(1f);

        Assert.Contains("disarmFail", Indicator(module));
        Assert.True(module.GetComponent<Module>().isArmed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithFiveInputsAButtonStopsOnlyWhileHeldAndWithOneATapTogglesIt()
    {
        ModuleType1 module = PlayButtons(5);
        Type1Button button = module.lightButtons[0];
        Host.TouchBegin(Host.ScreenPoint(button.gameObject));
        Host.Run(2f);
        Assert.EndsWith(" stopped", Shown(button));
        Host.TouchEnd();
        Host.Run(2f);
        Assert.DoesNotContain("stopped", Shown(button));

        module = PlayButtons(1);
        button = module.lightButtons[0];
        Host.Tap(button.gameObject);
        Host.Run(2f);
        Assert.EndsWith(" stopped", Shown(button));
        Host.Tap(button.gameObject);
        Host.Run(2f);
        Assert.DoesNotContain("stopped", Shown(button));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLetterAndItsColoursChangeAsTheTimeLeftPassesAStageBoundary()
    {
        ModuleType1 module = PlayButtons(1, TimeDifficulty.Expert);
        string before = Letter(module);
        Assert.True(Host.Logged("Stage 2 reached"));

        while (Find<CountDownTimer>().currentTimeLeft > module.stage3TimeleftBoundry) Host.Run(1f);
        Host.Run(1f);

        Assert.Equal(2, Host.AnimatorHistory(module.myLetter.GetComponent<Animator>()).Count(h => h.Contains("nextLetter")));
        Assert.NotEqual(before, Letter(module));
        Assert.True(Host.Logged("Stage 3 reached at " + module.stage3TimeleftBoundry + "s - letter index: " + "ABCDEFG".IndexOf(Letter(module)) + " correct colors: " + string.Join("|", Colours(module))));
        Assert.Empty(Host.Errors);
    }

    // ---- J12 wires

    // The wires the module shows (colour index per slot, -1 for an empty slot) and the manual's row for
    // them, from table A or B as the explosive on the bomb says: plus plates, minus plates, wires to cut.
    static int[][] WireRule(ModuleType7 module)
    {
        T07Wire[] shown = module.wireSlots.Select(s => s.GetComponentInChildren<T07Wire>()).ToArray();
        int[] colours = shown.Select(w => w == null ? -1 : System.Array.IndexOf(module.possibleWireColors, w.insulationBody.color)).ToArray();
        int explosive = int.Parse(Find<InitialExplosive>().transform.GetChild(0).name.Substring("Explosive".Length, 1));
        string[] table = Host.Get<string[]>(module, explosive == 2 || explosive == 4 ? "possibleWireSetupsB" : "possibleWireSetupsA");
        string row = table.Single(r => r.Split('/')[0] == string.Join(",", colours));
        return row.Split('/').Select(part => part.Split(',').Select(int.Parse).ToArray()).ToArray();
    }

    static T07Wire Wire(ModuleType7 module, int slot) { return module.wireSlots[slot].GetComponentInChildren<T07Wire>(); }

    [Fact]
    public void CuttingTheRequiredWiresWhileHoldingTheRequiredPlatesDisarmsTheWires()
    {
        ModuleType7 module = PlayModule<ModuleType7>(5);
        int[][] rule = WireRule(module);

        int finger = 1;
        foreach (int slot in rule[1]) Host.TouchBegin(Host.ScreenPoint(Wire(module, slot).myPlusConnector.gameObject), finger++);
        foreach (int slot in rule[2]) Host.TouchBegin(Host.ScreenPoint(Wire(module, slot).myMinusConnector.gameObject), finger++);
        Host.Step();
        foreach (int slot in rule[3])
        {
            Host.TouchBegin(Host.ScreenPoint(Wire(module, slot).gameObject), 9);
            Host.Step();
            Host.TouchEnd(9);
            Host.Step();
        }
        Host.Run(1f);

        Assert.False(module.GetComponent<Module>().isArmed);
        Assert.Contains("armOff", Indicator(module));
        Assert.DoesNotContain("disarmFail", Indicator(module));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CuttingAWireTheManualDoesNotAskForFailsTheWiresAndAPlateIsPressedOnlyWhileHeld()
    {
        ModuleType7 module = PlayModule<ModuleType7>(5);
        int[][] rule = WireRule(module);
        // A wire the manual does not ask for, or (where it asks for all) one cut with no plate pressed.
        int[] filled = Enumerable.Range(0, 6).Where(slot => Wire(module, slot) != null).ToArray();
        int wrong = filled.Where(slot => !rule[3].Contains(slot)).DefaultIfEmpty(filled[0]).First();
        // With five inputs a plate is pressed only while a finger holds it.
        T07ConnectorPlate plate = Wire(module, filled[0]).myMinusConnector;
        Host.TouchBegin(Host.ScreenPoint(plate.gameObject));
        Host.Step(2);
        Assert.True(plate.isPressed && plate.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Host.TouchEnd();
        Host.Step();
        Assert.False(plate.isPressed || plate.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled);

        // A finger dragged across a wire cuts it.
        Transform wire = Wire(module, wrong).transform;
        Host.TouchBegin(Camera.main.WorldToScreenPoint(wire.position + new Vector3(2.5f, 0f, 0f)));
        Host.Step();
        Host.TouchMove(Host.ScreenPoint(wire.gameObject));
        Host.Step();
        Assert.True(Wire(module, wrong).wasCut);
        Host.TouchEnd();
        Host.Run(1f);

        Assert.Contains("disarmFail", Indicator(module));
        Assert.True(module.GetComponent<Module>().isArmed);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithOneInputPlatesToggleOnTapsAndAnExtraPressedPlateMakesARequiredCutAStrike()
    {
        ModuleType7 module = PlayModule<ModuleType7>(1);
        int[][] rule = WireRule(module);
        T07ConnectorPlate extra = Enumerable.Range(0, 6).Where(slot => Wire(module, slot) != null && !rule[1].Contains(slot)).Select(slot => Wire(module, slot).myPlusConnector).First();
        foreach (int slot in rule[1]) Host.Tap(Wire(module, slot).myPlusConnector.gameObject);
        foreach (int slot in rule[2]) Host.Tap(Wire(module, slot).myMinusConnector.gameObject);
        Host.Tap(extra.gameObject);
        Host.Tap(extra.gameObject);
        Assert.False(extra.isPressed);
        Assert.True(Wire(module, rule[1][0]).myPlusConnector.isPressed);

        Host.Tap(extra.gameObject);
        Host.Tap(Wire(module, rule[3][0]).gameObject);
        Host.Run(1f);

        Assert.Contains("disarmFail", Indicator(module));
        Assert.Equal(1, module.GetComponent<Module>().noOfDisarmFails);
        Assert.Empty(Host.Errors);
    }
}
