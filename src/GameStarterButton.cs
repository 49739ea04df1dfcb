/*
 * On click, copies its configured module and time difficulty, ranked flag and target scene name
 * into the shared app state, then records the start. It removes the menu background sketch object
 * if one exists, then loads the loading scene rather than sceneName itself.
 */
using System.Collections;
using System.Collections.Generic;
using FenteTor.UI;
using UnityEngine;

public class GameStarterButton : S2D_Button {

    [Header("Setup")]
    public ModulesDifficulty moduleDifficultyToSet;
    public TimeDifficulty timeDifficultyToSet;
    public string sceneName;
    public bool isRankedGame = true;

    void Start()
    {
        E_ActionTriggered += OnActionTriggered;
    }

    private void OnActionTriggered(S2D_Clickable clicked)
    {
        SetModuleDifficulty();
        SetTimeDifficulty();
        // All state is written before LoadLevel, so it is in place before the scene switch begins.
        AppState.Instance.isRankedGame = isRankedGame;
        AppState.Instance.sceneToLoad = sceneName;

        SendAnaliticsData();

        MenuBackgroundSketches menuBckgndSketcher = FindObjectOfType<MenuBackgroundSketches>();
        if (menuBckgndSketcher != null)
        {
            Destroy(menuBckgndSketcher.gameObject);
        }

        LevelManager.Instance.LoadLevel("01h_LoadingScene");
    }

    void SetModuleDifficulty()
    {
        AppState.Instance.currentModuleDifficulty = moduleDifficultyToSet;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty);
        }
    }

    void SetTimeDifficulty()
    {
        AppState.Instance.currentTimeDifficulty = timeDifficultyToSet;
        if (Debug.isDebugBuild)
        {
            Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty);
        }
    }

    void SendAnaliticsData()
    {
        // The stored count rises even where analytics are unsupported. With 4 stored, 5 is saved
        // and also sent as gameNumber.
        var noOfGamesStarted = PrefsManager.GetTotalGamesStartedCount();
        noOfGamesStarted++;
        PrefsManager.SetTotalGamesStartedCount(noOfGamesStarted);

        if (!Platform.SupportsUnityAnalytics)
        {
            return;
        }

        IDictionary<string, object> evtData = new Dictionary<string, object>();
        // The difficulty is sent as its enum name.
        evtData.Add("moduleDifficulty", moduleDifficultyToSet.ToString());
        evtData.Add("gameNumber", noOfGamesStarted);

        GameStats.SendCustomEvent("gameStarted", evtData);
    }
}
