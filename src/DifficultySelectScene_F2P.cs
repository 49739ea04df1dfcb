/*
 * Handles the difficulty menu. Start drops any custom module list and turns distractions on.
 * Unless the game is fully unlocked, it also disables Normal, Expert and Custom, then attaches all
 * four handlers. Beginner always starts a ranked game; the other three recheck the unlock state on
 * click and, when locked, record this scene as the return point and open the about-full scene.
 * Starting a game stores the scene and both difficulties in AppState, counts the start for
 * analytics, removes the menu background and loads the loading scene.
 */
using System.Collections.Generic;
using FenteTor.UI;
using UnityEngine;

public class DifficultySelectScene_F2P : SceneManagerBase
{
    [SerializeField]
    private S2D_Button _beginnerButton;

    [SerializeField]
    private S2D_Button _normalButton;    

    [SerializeField]
    private S2D_Button _expertButton;

    [SerializeField]
    private S2D_Button _customButton;    

    protected override void Start()
    {
        //custom module list can overwrite difficulty selection, so we make sure we do not use it when timing setup
        AppState.Instance.customModulesList.Clear();
        AppState.Instance.useCustomModules = false;
        // Distractions are switched back on each time this menu starts.
        AppState.Instance.distractionEnabled = true;
        if(Debug.isDebugBuild)
            Debug.Log("Custom modules list was reset");       

        if(AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
        {
            // Handlers are attached to these buttons below as well, and each of those handlers
            // checks the unlock state itself.
            _normalButton.Disable("notUnlocked");
            _expertButton.Disable("notUnlocked");
            _customButton.Disable("notUnlocked");
        }

        _beginnerButton.E_ActionTriggered += OnBeginnerButtonClicked;
        _normalButton.E_ActionTriggered += OnNormalButtonClicked;
        _expertButton.E_ActionTriggered += OnExpertButtonClicked;
        _customButton.E_ActionTriggered += OnCustomButtonClicked;

        //after everything is setup!
        base.Start();
    }

    void OnBeginnerButtonClicked(S2D_Clickable clicked)
    {
        // A ranked game uses a fixed scene plus matching module and time difficulty; Normal and
        // Expert follow the same order of steps.
        AppState.Instance.isRankedGame = true;
        AppState.Instance.sceneToLoad = "02a_MainBeginner";
        SetModuleDifficulty(ModulesDifficulty.Beginner);
        SetTimeDifficulty(TimeDifficulty.Beginner);
        SendAnalyticsData(ModulesDifficulty.Beginner);
        LoadLoadingScene();
    }

    void OnNormalButtonClicked(S2D_Clickable clicked)
    {
        if(AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            AppState.Instance.isRankedGame = true;
            AppState.Instance.sceneToLoad = "02b_MainNormal";
            SetModuleDifficulty(ModulesDifficulty.Normal);
            SetTimeDifficulty(TimeDifficulty.Normal);
            SendAnalyticsData(ModulesDifficulty.Normal);
            LoadLoadingScene();
        }
        else
        {
            // Records DifficultyScene in fullInfoBackScene before loading the about-full scene;
            // Expert and Custom do the same.
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }

        
    }

    void OnExpertButtonClicked(S2D_Clickable clicked)
    {
        if(AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            AppState.Instance.isRankedGame = true;
            AppState.Instance.sceneToLoad = "02c_MainExpert";
            SetModuleDifficulty(ModulesDifficulty.Expert);
            SetTimeDifficulty(TimeDifficulty.Expert);
            SendAnalyticsData(ModulesDifficulty.Expert);
            LoadLoadingScene();
        }
        else
        {
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }
    }

    void OnCustomButtonClicked(S2D_Clickable clicked)
    {
        if(AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            // Custom only changes scene; no AppState game fields are written here.
            LevelManager.Instance.LoadLevel("01g_CustomDifficultyWizzard");
        }
        else
        {
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }
    }

    void LoadLoadingScene()
    {
        // Removes the menu's background sketches, if any are in the scene, before the loading
        // scene is loaded.
        MenuBackgroundSketches mbs = FindObjectOfType<MenuBackgroundSketches>();
        if (mbs != null)
            Destroy(mbs.gameObject);

        LevelManager.Instance.LoadLevel("01h_LoadingScene"); // load loading scene
    }

    void SetModuleDifficulty(ModulesDifficulty toSet)
    {
        AppState.Instance.currentModuleDifficulty = toSet;
        if (Debug.isDebugBuild)
            Debug.Log("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty.ToString());
    }

    void SetTimeDifficulty(TimeDifficulty toSet)
    {
        AppState.Instance.currentTimeDifficulty = toSet;

        if (Debug.isDebugBuild)
            Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
    }

    //analytics
    void SendAnalyticsData(ModulesDifficulty modulesDifficulty)
    {        
        // The saved count rises even when analytics is unsupported. The event carries the
        // difficulty name, such as "Expert", and the new count.
        int gamesStartedSoFar = PrefsManager.GetTotalGamesStartedCount();            
        gamesStartedSoFar++;
        PrefsManager.SetTotalGamesStartedCount(gamesStartedSoFar);

        if(!Platform.SupportsUnityAnalytics)
        {
            return;
        }
            
        var gameStartData = new Dictionary<string, object>();        
        gameStartData.Add("moduleDifficulty", modulesDifficulty.ToString());
        gameStartData.Add("gameNumber", gamesStartedSoFar);
        GameStats.SendCustomEvent("gameStarted", gameStartData);
    }
}
