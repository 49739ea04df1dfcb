/*
 * Runs startup configuration once from Start: an optional prefs wipe in the editor, a one-time
 * first-launch analytics event, frame rate and vsync, warming AppModel's cached values, and
 * choosing the UI language.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InitialConfig : MonoBehaviour {

    public bool resetPlayerPrefsInEditor = true;

    void Start()
    {
        // Runs first, so every later read in Start sees the cleared prefs.
        if (Platform.IsEditor && resetPlayerPrefsInEditor)
        {
            PrefsManager.ResetAllPlayerPrefs();
            Debug.Log("Player prefs deleted");
        }

        if (Platform.SupportsUnityAnalytics)
        {
            CheckSendAnaliticsEvent();
        }

        if (Platform.IsStandalone) 
        {
            Application.targetFrameRate = 300;
            // When nothing is saved, vsync defaults to off and the software cursor to on.
            QualitySettings.vSyncCount = PersistentData.GetBool("vsync") ? 1 : 0;
            if (SoftwareCursor.I != null)
                SoftwareCursor.SetIsSoftware(PersistentData.GetBool("softwareCursor", true));
        }

        if (Platform.Current == PlatformType.AppleTV)
        {
            Application.targetFrameRate = 60;
        }
        
        // Calling these here works out the input count early, and on Android saves it, before any
        // scene needs it.
        AppModel.Instance.GameUnlockState();
        AppModel.Instance.NoOfInputSources();

        if (Debug.isDebugBuild)
            Debug.Log("App version is: " + Application.version);

        LoadGameLanguage();

    }

    void LoadGameLanguage()
    {
        string loadedLanguage = PersistentData.GetString("selected_language", "undefined");
        // The "undefined" default marks a first launch. Only Portuguese systems are switched then,
        // to the Brazilian variant; other systems keep the library's current language. The choice
        // is saved, so later launches take the else branch.
        if (loadedLanguage == "undefined")
        {
            if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                LocalizationManager.CurrentLanguage = "Portuguese (Brazil)";
            }
            PersistentData.SetString("selected_language", LocalizationManager.CurrentLanguage);
        }
        else
        {
            LocalizationManager.CurrentLanguage = loadedLanguage;
        }

        if (Debug.isDebugBuild)
            Debug.Log("Language set to: " + LocalizationManager.CurrentLanguage);
    }

    void CheckSendAnaliticsEvent()
    {
        // Once the flag is false this returns at once, so the event is sent at most once per set
        // of saved data.
        if (PersistentData.GetBool("isFresh", true) != true)
        {
             return;
        }

        // Any recorded saved or lost civilians mean the game was played before, so the flag is
        // cleared without sending the event.
        if (PrefsManager.GetTotalLostCivilians() > 0 || PrefsManager.GetTotalSavedCivilians() > 0 )
        {
            if(Debug.isDebugBuild)
                Debug.Log("This is NOT a fresh game launch");
            PersistentData.SetBool("isFresh", false);
            return;
        }

        // The flag is cleared before the event is sent, so the event cannot repeat on a later
        // launch.
        PersistentData.SetBool("isFresh", false);
        GameStats.SendCustomEvent("firstGameLaunched");
    }
}
