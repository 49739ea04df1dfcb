/*
 * Starts an unranked game with a custom module list when its action fires, using the inspector's
 * timeDifficultyToSet and sceneName. It follows the same steps as the custom wizard's start,
 * without the games-started count and analytics event. Those steps are: fixed Beginner module
 * difficulty, the time difficulty, the target scene, removal of the menu background, and a list of
 * picked modules followed by the shuffled rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class PROGameStarterButton : MonoBehaviour
{
    [Header("References")]
    public SlotModulesPickersController ModulesPickersController;

    [Header("Setup")]
    public TimeDifficulty timeDifficultyToSet;
    public string sceneName;
    

    void ActionTriggered()
    {
        SetModuleDifficulty();
        SetTimeDifficulty();

        AppState.Instance.isRankedGame = false;
        AppState.Instance.sceneToLoad = sceneName;

        MenuBackgroundSketches mbs = FindObjectOfType<MenuBackgroundSketches>();
        if (mbs != null)
            Destroy(mbs.gameObject);    

        SaveCustomModules();

        LevelManager.Instance.LoadLevel("01h_LoadingScene"); // load loading scene
    }

    //sets appState module diff not not really interesting, custom list will be used anyway
    void SetModuleDifficulty()
    {
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Beginner;

        if (Debug.isDebugBuild)
            Debug.Log("Module difficulty set to " + AppState.Instance.currentModuleDifficulty.ToString() + ", but custom list will be used anyway");
    }

    void SetTimeDifficulty()
    {
        AppState.Instance.currentTimeDifficulty = timeDifficultyToSet;

        if (Debug.isDebugBuild)
            Debug.Log("Time difficulty set to " + AppState.Instance.currentTimeDifficulty.ToString());
    }

    void SaveCustomModules()
    {
        // Cleared first so no earlier custom list survives.
        AppState.Instance.customModulesList.Clear();

        var availableList = ModuleDefinitions.ModuleListForVersionState(true);
              
        foreach (SlotModulePicker picker in ModulesPickersController.SlotModulePickers)
        {
            // Slots on "random" contribute nothing here; the picked modules come first in slot
            // order and the shuffled remainder fills the rest.
            if (picker.currentModule.LoadPath != "random")
            {
                AppState.Instance.customModulesList.Add(picker.currentModule);

                // Remove modules that were picked to avoid duplicates
                var pickedModule = availableList.Find(x => x.LoadPath == picker.currentModule.LoadPath);
                availableList.Remove(pickedModule);
            }
        }

        // shuffle remaining modules and add them to the list
        MyTools.ShuffleInPlace(availableList);        
        AppState.Instance.customModulesList.AddRange(availableList);        

        // Set last, once the list is complete.
        AppState.Instance.useCustomModules = true;
    }
}
