/*
 * Builds the difficulty select scenes (free and premium) and the custom game wizard.
 * DifficultyButtons is the setup both select scenes share: it finds the scene script, sets its
 * back scene to 01a_Start and places the named buttons plus the back button. Each select scene
 * then lets its locked buttons trigger while disabled. The wizard places its start and back
 * buttons and gives its three option pickers placed arrows and a label through Picker. It also
 * sets up six slot pickers with deciphering value labels and focusable arrows.
 */
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

// Choosing a game: difficulty select and the custom game wizard.
public static partial class GameScenes
{
    static partial void RegisterChoosing()
    {
        // Locked modes still trigger while disabled, so that they lead to the full-version offer.
        Scene("01c_DifficultySelect_F2P", new[] { typeof(DifficultySelectScene_F2P) }, () =>
        {
            DifficultySelectScene_F2P scene = DifficultyButtons<DifficultySelectScene_F2P>("_beginnerButton", "_normalButton", "_expertButton", "_customButton");
            // Beginner is left out of this list, so in the free version it triggers only when
            // enabled.
            foreach (string locked in new[] { "_normalButton", "_expertButton", "_customButton" })
                Host.Set(Host.Get<S2D_Button>(scene, locked), "_allowTriggeringWhenDisabled", true);
        });
        Scene("01c_DifficultySelect_Premium", new[] { typeof(DifficultySelectScene_Premium) }, () =>
        {
            DifficultySelectScene_Premium scene = DifficultyButtons<DifficultySelectScene_Premium>("_tutorialButton", "_beginnerButton", "_normalButton", "_expertButton", "_customButton");
            // Tutorial is left out, so it is the one premium mode that triggers only when enabled.
            foreach (string locked in new[] { "_beginnerButton", "_normalButton", "_expertButton", "_customButton" })
                Host.Set(Host.Get<S2D_Button>(scene, locked), "_allowTriggeringWhenDisabled", true);
            Host.Get<S2D_Button>(scene, "_beginnerButton").gameObject.AddComponent<FocusableElement>();
        });
        Scene("01g_CustomDifficultyWizzard", new[] { typeof(CustomWizzardScene), typeof(SlotModulesPickersController) }, () =>
        {
            Touchable();
            CustomWizzardScene scene = Object.FindObjectOfType<CustomWizzardScene>();
            // Back leads to the premium select, not to the start menu that DifficultyButtons uses.
            Host.Set(scene, "_backSceneName", "01c_DifficultySelect_Premium");
            Place(Host.Get<S2D_Button>(scene, "_startButton"));
            Place(Host.Get<S2D_Button>(scene, "_backButton"));
            CustomNoOfModulesPicker modules = Host.Get<CustomNoOfModulesPicker>(scene, "_noOfModulesPicker");
            // The module count picker gets no option list here, unlike the time and distraction
            // pickers.
            Picker(modules, modules.myText);
            CustomTimeDiffPicker time = Host.Get<CustomTimeDiffPicker>(scene, "_timeDiffPicker");
            // There are three time options, one for each difficulty.
            time.options = new I2.Loc.LocalizedString[] { "CustomGame/TimeBeginner", "CustomGame/TimeNormal", "CustomGame/TimeExpert" };
            Picker(time, time.myText);
            CustomDistractionsEnabledPicker distractions = Host.Get<CustomDistractionsEnabledPicker>(scene, "_distractionPicker");
            // There are two options, so the arrows switch between on and off.
            distractions.options = new I2.Loc.LocalizedString[] { "CustomGame/DistractionsOn", "CustomGame/DistractionsOff" };
            Picker(distractions, distractions.myText);
            SlotModulesPickersController slots = Object.FindObjectOfType<SlotModulesPickersController>();
            slots._randomTerm = "CustomGame/Random";
            // Six pickers, the largest slot count a bomb gets (Bomb(6) for expert).
            slots.SlotModulePickers = Children<SlotModulePicker>(slots, "Slot", 6);
            foreach (SlotModulePicker slot in slots.SlotModulePickers)
            {
                slot.myValueLabel.gameObject.AddComponent<MenuElementDecipher>();
                // Each slot's arrows are placed and also made focusable.
                foreach (string arrow in new[] { "_leftArrow", "_rightArrow" })
                    Place(Host.Get<S2D_Button>(slot, arrow)).gameObject.AddComponent<FocusableElement>();
            }
        });
    }

    // A difficulty scene: its buttons placed, back to the main menu.
    static T DifficultyButtons<T>(params string[] buttons) where T : SceneManagerBase
    {
        Touchable();
        T scene = Object.FindObjectOfType<T>();
        // Both select scenes go back to the start menu.
        Host.Set(scene, "_backSceneName", "01a_Start");
        // Buttons are placed in the order given. The back button is placed last and is not part of
        // the list.
        foreach (string button in buttons) Place(Host.Get<S2D_Button>(scene, button));
        Place(Host.Get<S2D_Button>(scene, "_backButton"));
        return scene;
    }

    // An option picker of the wizard: its arrows placed, its value shown in a label.
    static void Picker(Component picker, MenuElementDecipher text)
    {
        // The deciphering label gets a text component on its own object to show the value.
        text.gameObject.AddComponent<TextMeshProUGUI>();
        Place(Host.Get<S2D_Button>(picker, "_leftArrow"));
        Place(Host.Get<S2D_Button>(picker, "_rightArrow"));
    }
}
