/*
 * Starts an unranked custom game from the wizard's pickers. It writes the time difficulty, the
 * target scene and a custom module list into AppState, removes the menu background sketches,
 * counts the start for analytics, then loads the loading scene. The custom list holds the
 * explicitly picked modules in slot order, followed by every other module from the available list
 * in shuffled order, and useCustomModules is set so the list is used.
 */
using System.Collections.Generic;
using I2.Loc;
using FenteTor.UI;
using TMPro;
using UnityEngine;

public class CustomWizzardScene : SceneManagerBase
{
    [SerializeField]
    private S2D_Button _startButton;

    [SerializeField]
    private CustomNoOfModulesPicker _noOfModulesPicker;

    [SerializeField]
    private CustomTimeDiffPicker _timeDiffPicker;

    [SerializeField]
    private CustomDistractionsEnabledPicker _distractionPicker;

    [SerializeField]
    private SlotModulesPickersController _slotModulesController;

    protected override void Start()
    {
        _startButton.E_ActionTriggered += OnStartButtonClicked;

        base.Start();
    }    

    void OnStartButtonClicked(S2D_Clickable clicked)
    {
        SetModuleDifficulty();
        SetTimeDifficulty();        
        AppState.Instance.isRankedGame = false;
        // The gameplay scene is taken from the modules-count picker rather than being a fixed
        // name.
        AppState.Instance.sceneToLoad = _noOfModulesPicker.CurrentSceneSelected;

        MenuBackgroundSketches mbs = FindObjectOfType<MenuBackgroundSketches>();
        if (mbs != null)
            Destroy(mbs.gameObject);

        SaveCustomModules();

        SendAnalyticsData();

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
        AppState.Instance.currentTimeDifficulty = _timeDiffPicker.CurrentTimeDiffSelected;

        if (Debug.isDebugBuild)
            Debug.Log("Time difficulty set to " + AppState.Instance.currentTimeDifficulty.ToString());
    }

    void SaveCustomModules()
    {
        // Cleared first so modules from an earlier custom game do not remain.
        AppState.Instance.customModulesList.Clear();

        var availableList = ModuleDefinitions.ModuleListForVersionState(true);
              
        foreach (SlotModulePicker picker in _slotModulesController.SlotModulePickers)
        {
            // Slots left on "random" add nothing here and are filled from the shuffled remainder,
            // so picks always come first. For example, slots A, random, B over available A, B, C,
            // D give A, B, then C and D in random order.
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

        AppState.Instance.useCustomModules = true;
    }

    //analytics
    void SendAnalyticsData()
    {        
        // The games-started counter is saved even when analytics is unsupported; with 4 stored, 5
        // is saved and sent as gameNumber.
        int gamesStartedSoFar = PrefsManager.GetTotalGamesStartedCount();            
        gamesStartedSoFar++;
        PrefsManager.SetTotalGamesStartedCount(gamesStartedSoFar);

        if(!Platform.SupportsUnityAnalytics)
        {
            return;
        }
            

        var gameStartData = new Dictionary<string, object>();        
        gameStartData.Add("moduleDifficulty", "custom");
        gameStartData.Add("gameNumber", gamesStartedSoFar);
        GameStats.SendCustomEvent("gameStarted", gameStartData);
    }
}
