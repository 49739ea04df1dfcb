using System.Collections.Generic;
using FenteTor.GameInput;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Menu scenes: how to play, main menu, settings, credits, stats, loading.
public static partial class GameScenes
{
    static partial void RegisterMenus()
    {
        Scene("01a_HowToPlay", new[] { typeof(HowToPlayScene) }, () =>
        {
            HowToPlayScene scene = Menu<HowToPlayScene>("01a_Start", "_backButton", "_leftArrow", "_rightArrow", "_playAsHeroButton", "_playAsExpertButton");
            Host.Get<S2D_Button>(scene, "_backButton").gameObject.AddComponent<NonFocusableElement>();
            HTPSlide manual = Slide<HTPSlide03Manual>(scene);
            GameObject flag = Host.Prefab("Flag", typeof(ManualLanguageFlag));
            Host.Set(manual, "_flagPrefab", flag);
            Host.Set(manual, "_mainFlag", Object.Instantiate(flag, manual.transform).GetComponent<ManualLanguageFlag>());
            // The slide's download button is locked while the slide is hidden.
            S2D_Button download = Place(Host.Get<S2D_Button>(manual, "_downloadManualButton"));
            download.gameObject.AddComponent<FocusableElement>();
            Host.Set(manual, "_buttons", new[] { download });
            Host.Set(scene, "_slides", new List<HTPSlide> { Slide<HTPSlide01>(scene, "_heroLabel"), Slide<HTPSlide02>(scene, "_expertsLabel", "_manualLabel"),
                manual, Slide<HTPSlide04Last>(scene) });
            // Activate (a pad's A) moves to the next slide.
            S2D_GameButtonTriggerer activate = scene.gameObject.AddComponent<S2D_GameButtonTriggerer>();
            activate.GameButton = GameButton.Activate;
            activate.RelayButtonState = ButtonState.Down;
        });
        Scene("01a_Start", new[] { typeof(MainMenuScene), typeof(MainScreenNotification) }, () =>
        {
            MainMenuScene menu = Menu<MainMenuScene>("", "_playAsHeroButton", "_playAsExpertButton", "_howToPlayButton", "_aboutFullButton", "_statsButton",
                "_settingsButton", "_facebookButton", "_twitterButton", "_discordButton", "_discordFindPlayersButton", "_notificationButton");
            S2D_SceneChangeButton credits = Place(Host.Child(menu.gameObject, "CreditsButton", typeof(S2D_SceneChangeButton)).GetComponent<S2D_SceneChangeButton>());
            Host.Set(credits, "_sceneToLoadName", Credits);
            Host.Set(credits, "_triggerSound", Host.Clip("click", 1f));
            // The sale badge on the full version button.
            Host.Child(Host.Get<S2D_Button>(menu, "_aboutFullButton").gameObject, "SaleBadge", typeof(FullVersionSaleInfo));
            // The global stats feed's lines.
            for (int i = 0; i < 3; i++) Host.Child(menu.gameObject, "GlobalStatsFeedSlot" + i, typeof(TextMeshProUGUI), typeof(FaderUITMText), typeof(GlobalStatsFeedSlot));
            // The notice's fader fades its label.
            MainScreenNotification notice = Object.FindObjectOfType<MainScreenNotification>();
            Host.Set(notice, "_textLabel", Host.Get<FaderUITMText>(notice, "_textFader").gameObject.AddComponent<TMPro.TextMeshProUGUI>());
        });
        // The pickers start before the scene script, which shows the language they have read. The debug
        // buttons show in debug builds only.
        Scene("01b_Settings", new[] { typeof(LanguagePicker), typeof(InputModePicker), typeof(SettingsScene) }, () =>
        {
            Menu<SettingsScene>("01a_Start", "_backButton", "_debugShortcutButton", "_debugResetPrefsButton", "_debugLocalizationDownloadButton");
            InputModePicker inputMode = Object.FindObjectOfType<InputModePicker>();
            inputMode._singleInputTerm = "Settings/SingleInput";
            inputMode._multiInputTerm = "Settings/MultiInput";
            foreach (MonoBehaviour picker in new MonoBehaviour[] { Object.FindObjectOfType<LanguagePicker>(), Object.FindObjectOfType<InputModePicker>() })
            {
                Place(Host.Get<S2D_Button>(picker, "_leftArrow"));
                Place(Host.Get<S2D_Button>(picker, "_rightArrow"));
            }
        });
        Scene(Credits, new[] { typeof(CreditsScene) }, () => Menu<CreditsScene>("01a_Start", "_backButton", "_privacySettingsButton", "_feedbackButton"));
        Scene("01e_Stats", new[] { typeof(StatsScene), typeof(BestTimesDisplay), typeof(CivilianInfoDisplay) }, () => Menu<StatsScene>("01a_Start", "_backButton"));
        // The loading text's decipher sends OnDecypherFinished to the loading script on its object.
        Scene("01h_LoadingScene", new[] { typeof(LoadingScene) }, () =>
        {
            MenuElementDecipher decipher = Object.FindObjectOfType<LoadingScene>().gameObject.AddComponent<MenuElementDecipher>();
            decipher._I2Term = "Menu/Loading";
            Host.Child(decipher.gameObject, "Label", typeof(TMPro.TextMeshProUGUI));
        });
    }

    // A menu scene's script with its back scene and the buttons a player touches laid out on screen.
    static T Menu<T>(string backScene, params string[] buttons) where T : SceneManagerBase
    {
        Touchable();
        T scene = Object.FindObjectOfType<T>();
        Host.Set(scene, "_backSceneName", backScene);
        foreach (string button in buttons) Place(Host.Get<S2D_Button>(scene, button));
        return scene;
    }

    // A how-to-play slide under the scene, with its background and the labels it shows.
    static HTPSlide Slide<T>(Component scene, params string[] labels) where T : HTPSlide
    {
        T slide = Host.Child(scene.gameObject, typeof(T).Name, typeof(T)).GetComponent<T>();
        foreach (HTPBackgroundAnimation background in slide.GetComponentsInChildren<HTPBackgroundAnimation>())
        {
            Host.Set(background, "_backgroundTransform", background.transform);
            Host.Set(background, "_bacgroundImage", background.gameObject.AddComponent<Image>());
        }
        foreach (string label in labels) Host.Set(slide, label, Host.Child(slide.gameObject, label, typeof(S2D_SHB_Simple)).GetComponent<S2D_SHB_Simple>());
        // A slide and its labels are hidden until the scene shows it.
        foreach (S2D_ShowHideBehaviour shown in slide.GetComponentsInChildren<S2D_ShowHideBehaviour>(true)) Host.Set(shown, "_visibleOnStart", false);
        return slide;
    }
}
