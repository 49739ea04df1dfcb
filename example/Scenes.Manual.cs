using System.Linq;
using FenteTor.Audio;
using FenteTor.GameInput;
using FenteTor.UI;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

// The expert manual scene: the contents (chapter and module buttons), their entries, the history and side
// buttons, the version menu and the themes with their font size buttons.
public static partial class GameScenes
{
    static partial void RegisterManual()
    {
        Scene("02d_ExpertManual", new[] { typeof(ExpertManualScene), typeof(ManualNavigationHistory), typeof(ManualThemes), typeof(SceneMusicStarter) }, () =>
        {
            // The expert reads to the manual's own music, which follows the menu music once the loading scene fades that.
            Host.Set(Object.FindObjectOfType<SceneMusicStarter>(), "_musicToPlay", new S2D_AudioClip(Host.Clip("manualMusic", 120f)));
            Host.Set(Object.FindObjectOfType<SceneMusicStarter>(), "_delay", 1f);
            Touchable();
            ExpertManualScene scene = Object.FindObjectOfType<ExpertManualScene>();
            ManualThemes themes = Object.FindObjectOfType<ManualThemes>();
            Host.Set(scene, "_backSceneName", "01a_Start");
            // Both live with the scene: the themes hold its camera and labels.
            Host.Set(themes, "_isDontDestroyOnLoad", false);
            Host.Set(Object.FindObjectOfType<ManualNavigationHistory>(), "_isDontDestroyOnLoad", false);

            GameObject contents = Host.Get<GameObject>(scene, "_tableOfContentsMainContainer");
            GameObject versions = Host.Get<GameObject>(scene, "_versionChoiceMainContainter");
            GameObject content = Host.Get<GameObject>(scene, "_manualContentMainContainer");
            foreach (string button in new[] { "_introButton", "_modusOperandiButton", "_fundamentalsButton", "_appendix1Button", "_appendix2Button", "_appendix3Button", "_versionChoiceButton" })
                Place(Host.Get<S2D_Button>(scene, button)).transform.SetParent(contents.transform);
            foreach (string button in new[] { "_singleInputVersionButton", "_multitouchVersionButton" })
                Place(Host.Get<S2D_Button>(scene, button)).transform.SetParent(versions.transform);
            foreach (string button in new[] { "_backToContentsButton", "_previousInHistoryButton", "_nextInHistoryButton" })
                Place(Host.Get<S2D_Button>(scene, button)).transform.SetParent(content.transform);
            Place(Host.Get<S2D_Button>(scene, "_backButton"));
            Host.Set(scene, "_singleInputTerm", (I2.Loc.LocalizedString)"Manual/SingleInput");
            Host.Set(scene, "_mutlittouchInputTerm", (I2.Loc.LocalizedString)"Manual/Multitouch");

            // One button and one page per module of the game's list, in its order (M01 to M12).
            ModuleDeffinition[] modules = ModuleDefinitions.ModuleListForVersionState(true).ToArray();
            ManualModuleDefinition[] definitions = new ManualModuleDefinition[modules.Length];
            GameObject grid = Host.Child(contents, "Modules");
            Transform entries = Host.Get<Transform>(scene, "_entriesParent");
            for (int i = 0; i < modules.Length; i++)
            {
                string id = "M" + (i + 1).ToString("00");
                definitions[i] = new ManualModuleDefinition { _moduleNameTerm = modules[i].ModuleNameTranslationKey };
                Host.Set(definitions[i], "_contentID", id);
                Place(Host.Child(grid, "Module" + id, typeof(ManualModuleButton), typeof(FocusableElement)).GetComponent<ManualModuleButton>());
                ManualPage(entries, id, typeof(ManualEntry_Module));
            }
            Host.Set(scene, "_moduleDefinitions", definitions);

            // Entries start hidden: the chapters of the contents and the module pages. The intro holds one
            // manual content listener of each kind; M01 a part of the multitouch layout, one of the single
            // input layout and a picture of each.
            ManualPage(entries, "I01", typeof(ManualEntry), typeof(ManualContent_Header), typeof(ManualContent_Paragraph), typeof(ManualContent_SimpleLabel));
            foreach (string chapter in new[] { "I02", "I03", "X01", "X02", "X03" }) ManualPage(entries, chapter, typeof(ManualEntry));
            GameObject m01 = entries.Find("EntryM01").gameObject;
            Host.Set(Host.Child(m01, "MultitouchOnly", typeof(ManualVersionAdjust_GamoObject)).GetComponent<ManualVersionAdjust_GamoObject>(), "_availableInMultitouch", true);
            Host.Set(Host.Child(m01, "SingleInputOnly", typeof(ManualVersionAdjust_GamoObject)).GetComponent<ManualVersionAdjust_GamoObject>(), "_availableInStandard", true);
            Host.Child(m01, "Picture", typeof(ManualVersionAdjust_Image));

            // Four button sprites per pad kind (the touch platform uses the Xbox set); the side buttons hear
            // the font size and history game buttons.
            ManualSideButtons side = Host.Get<ManualSideButtons>(scene, "_sideButtons");
            foreach (GameButton button in new[] { GameButton.FontSizeDown, GameButton.FontSizeUp, GameButton.PreviousInHistory, GameButton.NextInHistory })
            {
                S2D_GameButtonTriggerer triggerer = side.gameObject.AddComponent<S2D_GameButtonTriggerer>();
                triggerer.ControlledByPlayer = PlayerNo.Any;
                triggerer.GameButton = button;
                triggerer.RelayButtonState = ButtonState.Down;
            }
            Host.Set(side, "_xboxSprites", new[] { Resources.Load<Sprite>("Xbox/FontDown"), Resources.Load<Sprite>("Xbox/FontUp"), Resources.Load<Sprite>("Xbox/LB"), Resources.Load<Sprite>("Xbox/RB") });

            // Two themes, the style templates' sizes and the font size and theme buttons.
            ManualThemeColors[] colors = { ManualTheme("Manual/ThemeLight", Color.white, Color.red, Color.black), ManualTheme("Manual/ThemeDark", Color.black, Color.green, Color.white) };
            Host.Set(themes, "_themes", colors);
            Host.Get<TMPro.TextMeshProUGUI>(themes, "_headerStyleDefiner").fontSize = 40f;
            Host.Get<TMPro.TextMeshProUGUI>(themes, "_paragraphStyleDefiner").fontSize = 30f;
            Host.Get<TMPro.TextMeshProUGUI>(themes, "_labelStyleDefiner").fontSize = 20f;
            foreach (string button in new[] { "_fontSizeDownButton", "_fontSizeUpButton", "_nextThemeButton" })
                Place(Host.Get<S2D_Button>(themes, button));

            // Each touch scroll drives the content scroll it belongs to, over that scroll's frame (the
            // lower part of the screen, clear of the buttons).
            foreach (S2D_TouchScroll touch in Object.FindObjectsOfType<S2D_TouchScroll>())
            {
                RectTransform frame = (RectTransform)touch.transform.parent;
                frame.sizeDelta = new Vector2(16f, 4f);
                frame.position = new Vector3(0f, -2.5f, 0f);
                touch.gameObject.AddComponent<BoxCollider2D>();
                Host.Set(touch, "_mainScroller", touch.GetComponentInParent<S2D_ContentScroll>());
                Host.Set(touch, "_baseRect", frame);
            }
        });
    }

    static GameObject ManualPage(Transform parent, string id, params System.Type[] types)
    {
        GameObject entry = Host.Child(parent.gameObject, "Entry" + id, types);
        Host.Set(entry.GetComponent<ManualEntry>(), "_entryID", id);
        entry.GetComponent<ManualEntry>()._titleTerm = "Manual/" + id;
        S2D_ContentScroll scroller = Host.Get<S2D_ContentScroll>(entry.GetComponent<ManualEntry>(), "_contentScroller");
        Host.Set(scroller, "_baseRect", scroller.transform);
        Host.Set(scroller, "_scrolledContent", Host.Child(scroller.gameObject, "Content").transform);
        entry.SetActive(false);
        return entry;
    }

    static ManualThemeColors ManualTheme(string name, Color background, Color header, Color main)
    {
        ManualThemeColors theme = new ManualThemeColors { ThemeNameTerm = name };
        Host.Set(theme, "_backgroundColor", background);
        Host.Set(theme, "_headerColor", header);
        Host.Set(theme, "_mainColor", main);
        return theme;
    }
}
