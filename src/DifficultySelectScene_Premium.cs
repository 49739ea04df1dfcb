/*
 * Builds the difficulty menu: on start it clears the custom-module settings, disables every
 * difficulty button except the tutorial one unless the game is fully unlocked, and subscribes one
 * handler per button. Each playable choice writes ranked flag, target scene, module and time
 * difficulty into the shared AppState, counts and reports the started game, then goes through the
 * loading scene. The custom choice opens the difficulty wizard instead. While the game is locked,
 * the beginner, normal, expert and custom handlers open the full-game info scene and record this
 * scene as the way back.
 */
using System.Collections.Generic;
using FenteTor.UI;
using UnityEngine;

public class DifficultySelectScene_Premium : SceneManagerBase 
{
    #region Refrences

    [SerializeField]
    private S2D_Button _tutorialButton = null;
    [SerializeField]
    private S2D_Button _beginnerButton = null;
    [SerializeField]
    private S2D_Button _normalButton = null;
    [SerializeField]
    private S2D_Button _expertButton = null;
    [SerializeField]
    private S2D_Button _customButton = null;

    #endregion

    #region Monobehaviour
    /// <summary>
    /// The resets run on every entry to this scene, before any button can fire, so a run never
    /// inherits custom modules or a disabled distraction setting from an earlier game. The handlers
    /// are subscribed before base.Start runs.
    /// </summary>
    protected override void Start()
    {
        //Resetting settings
        AppState.Instance.customModulesList.Clear();
        AppState.Instance.useCustomModules = false;
        AppState.Instance.distractionEnabled = true;

        if (Debug.isDebugBuild)
        {
            Debug.Log("Custom modules list was reset");
        }

        //Disable buttons based on game unlock state
        if (AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
        {
            // The tutorial button is the only one left enabled while the game is not fully
            // unlocked. The beginner button's focus priority is also dropped to 0 in that case.
            _beginnerButton.Disable("notUnlocked");
            _normalButton.Disable("notUnlocked");
            _expertButton.Disable("notUnlocked");
            _customButton.Disable("notUnlocked");
            _beginnerButton.MyFocusableElement.FocusPriority = 0;
        }

        _tutorialButton.E_ActionTriggered += OnTutorialButtonClicked;
        _beginnerButton.E_ActionTriggered += OnBeginnerButtonClicked;
        _normalButton.E_ActionTriggered += OnNormalButtonClicked;
        _expertButton.E_ActionTriggered += OnExpertButtonClicked;
        _customButton.E_ActionTriggered += OnCustomButtonClicked;        

        base.Start();
    }

    #endregion

    #region Clickable events

    /// <summary>
    /// Tutorial is always unranked and needs no unlock check. It reuses the beginner scene and
    /// beginner time difficulty, and only the module difficulty sets it apart.
    /// </summary>
    private void OnTutorialButtonClicked(S2D_Clickable clicked)
    {
        AppState.Instance.isRankedGame = false;
        // The target scene is stored in AppState rather than loaded here; LoadLoadingScene loads
        // the loading scene.
        AppState.Instance.sceneToLoad = "02a_MainBeginner";        
        SetModuleDifficulty(ModulesDifficulty.Tutorial);
        SetTimeDifficulty(TimeDifficulty.Beginner);
        SendAnalyticsData(ModulesDifficulty.Tutorial);
        LoadLoadingScene();
    }

    private void OnBeginnerButtonClicked(S2D_Clickable clicked)
    {
        // The unlock state is checked again inside the handler. When the game is locked, the else
        // branch sends the player to the full-game info scene instead of starting a game.
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            AppState.Instance.isRankedGame = true;
            AppState.Instance.sceneToLoad = "02a_MainBeginner";
            SetModuleDifficulty(ModulesDifficulty.Beginner);
            SetTimeDifficulty(TimeDifficulty.Beginner);
            SendAnalyticsData(ModulesDifficulty.Beginner);
            LoadLoadingScene();
        }
        else
        {
            // Recording DifficultyScene tells the info scene which scene to return to.
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }        
    }

    private void OnNormalButtonClicked(S2D_Clickable clicked)
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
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
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }        
    }

    private void OnExpertButtonClicked(S2D_Clickable clicked)
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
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

    private void OnCustomButtonClicked(S2D_Clickable clicked)
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            // Custom games set no difficulty, ranked flag or analytics here; the wizard scene is
            // loaded directly.
            LevelManager.Instance.LoadLevel("01g_CustomDifficultyWizzard");
        }
        else
        {
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.DifficultyScene;
            LevelManager.Instance.LoadLevel("01i_AboutFull");
        }        
    }

    #endregion

    #region Private helpers

    /// <summary>
    /// Removes any MenuBackgroundSketches object found in the scene before switching. When none
    /// exists, only the level load happens.
    /// </summary>
    private void LoadLoadingScene()
    {
        MenuBackgroundSketches sketchesObj = FindObjectOfType<MenuBackgroundSketches>();
        if (sketchesObj != null)
        {
            Destroy(sketchesObj.gameObject);
        }
        LevelManager.Instance.LoadLevel("01h_LoadingScene");
    }

    private void SetModuleDifficulty(ModulesDifficulty toSet)
    {
        AppState.Instance.currentModuleDifficulty = toSet;

        if (Debug.isDebugBuild)
        {
            Debug.Log("Module difficulty set to: " + AppState.Instance.currentModuleDifficulty.ToString());
        }
    }

    private void SetTimeDifficulty(TimeDifficulty toSet)
    {
        AppState.Instance.currentTimeDifficulty = toSet;

        if (Debug.isDebugBuild)
        {
            Debug.Log("Time difficulty set to: " + AppState.Instance.currentTimeDifficulty.ToString());
        }
    }

    /// <summary>
    /// The started-games counter is stored and incremented before the platform check, so it grows
    /// even where Unity Analytics is not supported. For example, a stored count of 4 becomes 5 and
    /// is saved. On a supported platform, 5 is also sent as gameNumber together with the difficulty
    /// name.
    /// </summary>
    private void SendAnalyticsData(ModulesDifficulty modulesDifficulty)
    {
        //Increase total game count
        int totalGamesCount = PrefsManager.GetTotalGamesStartedCount();
        totalGamesCount++;
        PrefsManager.SetTotalGamesStartedCount(totalGamesCount);
            
        if (!Platform.SupportsUnityAnalytics)
        {
            return;
        }

        //Sending analytics
        IDictionary<string, object> eventValues = new System.Collections.Generic.Dictionary<string, object>();
        eventValues.Add("moduleDifficulty", modulesDifficulty.ToString());
        eventValues.Add("gameNumber", totalGamesCount);
        GameStats.SendCustomEvent("gameStarted", eventValues);
    }    

    #endregion   
}
