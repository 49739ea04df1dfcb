using System;
using System.Linq;
using FenteTor.GameInput;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

// The bomb scenes: 3, 4 and 6 module slots. The bomb takes touches through the main camera's raycaster
// (layers 0 and 9, off until the starting story closes), the HUD through the GUI camera's (layer 10).
// The prefabs the scripts load from Resources are registered here: covers with their screws, batteries,
// explosives, the ticks player, and a plain module for each of the twelve module paths.
public static partial class GameScenes
{
    public const int HudLayer = 10;

    static readonly Type[] GameRoots =
    {
        typeof(CountDownTimer), typeof(ModulesManager), typeof(OverlayBehaviour), typeof(StartingStory), typeof(CivilianCasulties),
        typeof(DistractionEffects), typeof(HelperTimer), typeof(TimeSubtractionDisplay), typeof(StressIndicator), typeof(EyeLidsEffect),
        typeof(FinalExplosion), typeof(CoverInstruction), typeof(DefuseTimer), typeof(FocusPointer), typeof(MainBattery),
        typeof(MainSerialNumber), typeof(InitialExplosive), typeof(WinFadePanel)
    };

    static partial void RegisterGame()
    {
        RegisterBombPrefabs();
        Scene("02a_MainBeginner", GameRoots, () => Bomb(3));
        Scene("02b_MainNormal", GameRoots, () => Bomb(4));
        Scene("02c_MainExpert", GameRoots, () => Bomb(6));
    }

    // Registers under a Resources path (e.g. "_Prefabs/ModuleType7") the prefab of a module: a Module
    // with the given scripts; the caller adds the named children its scripts look up.
    public static GameObject ModulePrefab(string path, params Type[] scripts)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        GameObject module = Host.Prefab(name, new[] { typeof(Module) }.Concat(scripts).ToArray());
        module.GetComponent<Module>().moduleName = name;
        Host.RegisterAsset(path, module);
        return module;
    }

    // A plain module (one clickable part) for every path, standing in for module scripts not in src.
    public static void RegisterPlainModules()
    {
        for (int i = 1; i <= 12; i++)
        {
            GameObject part = Host.Child(ModulePrefab("_Prefabs/ModuleType" + i), "Part", typeof(BoxCollider2D), typeof(FocusableBombElement), typeof(ClickableElement));
            Host.Set(part.GetComponent<ClickableElement>(), "_myFocusableScript", part.GetComponent<FocusableBombElement>());
        }
    }

    static void RegisterBombPrefabs()
    {
        RegisterPlainModules();
        GameObject ghost = Host.Prefab("ScrewGhost", typeof(SpriteRenderer), typeof(Animator)), hole = Host.Prefab("ScrewHole");
        foreach (string color in new[] { "Green", "Red", "Blue" })
        {
            Host.RegisterAsset("Covers-Border/Prefabs/BorderCover" + color, Host.Prefab("BorderCover" + color));
            foreach (int screws in new[] { 4, 6 })
            {
                GameObject cover = Host.Prefab("Cover" + screws + color, typeof(SpriteRenderer));
                for (int k = 0; k < screws; k++)
                {
                    CoverScrew screw = Host.Child(cover, "CoverScrew" + k, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(CoverScrew)).GetComponent<CoverScrew>();
                    screw.transform.localPosition = new Vector3(-6f + 2.4f * k, 4f, 0f);
                    screw.screwGhostPrefab = ghost;
                    screw.backCoverScrewHolePrefab = hole;
                    screw.unscrewSounds = new[] { Host.Clip("unscrew", 0.5f) };
                }
                Host.RegisterAsset("Covers-Main/Prefabs/Cover" + screws + color, cover);
            }
        }
        // Small screens load the explosives with a big font.
        foreach (string suffix in new[] { "", "_BigFont" })
            for (int i = 0; i < 5; i++) Host.RegisterAsset("Explosives/Explosive" + i + suffix, Host.Prefab("Explosive" + i + suffix));
        for (int i = 0; i < 3; i++) Host.RegisterAsset("Batteries/Battery" + i, Host.Prefab("Battery" + i));
    }

    static T Root<T>() where T : Component { return Object.FindObjectOfType<T>(); }

    static T Hud<T>(T button) where T : Component
    {
        Place(button).gameObject.layer = HudLayer;
        return button;
    }

    // A fader fades the image or text on its own object.
    static void Fading(bool image, params Component[] faders)
    {
        foreach (Component fader in faders) fader.gameObject.AddComponent(image ? typeof(Image) : typeof(TextMeshProUGUI));
    }

    static NavButton NavTo(GameObject parent, string name)
    {
        GameObject go = Host.Child(parent, name, typeof(BoxCollider2D), typeof(FocusableBombElement), typeof(NavButton));
        Host.Child(go, "ZoomInIcon", typeof(ZoomInIconBehaviour));
        go.GetComponent<NavButton>().targetCamOrthoSize = 2f;
        return go.GetComponent<NavButton>();
    }

    static void Bomb(int slots)
    {
        // Cameras: the main one (under the distraction effects, which look for it and its image effects
        // in their children) moves with the navigation; the GUI one stays.
        Camera main = Camera.main;
        main.gameObject.name = "MainCamera";
        DistractionEffects effects = Root<DistractionEffects>();
        effects.gameObject.AddComponent<Animator>();
        main.transform.SetParent(effects.transform, true);
        foreach (Type t in new[] { typeof(Fisheye), typeof(ColorCorrectionCurves), typeof(BlurOptimized), typeof(BloomOptimized), typeof(Grayscale), typeof(ScreenOverlay) })
            main.gameObject.AddComponent(t);
        new GameObject("Vignete", typeof(Canvas)).transform.SetParent(effects.transform);
        S2D_Raycaster bombTouch = main.gameObject.AddComponent<S2D_Raycaster>();
        Host.Set(bombTouch, "_raycastInputMask", (LayerMask)(1 << 0 | 1 << 9));
        Host.Set(bombTouch, "raycastOnSceneStart", false);
        OverlayBehaviour overlay = Root<OverlayBehaviour>();
        GameObject gui = overlay.GUICameraTouchInput.gameObject;
        gui.name = "GUICamera";
        gui.AddComponent<Camera>();
        Host.Set(overlay.GUICameraTouchInput, "_raycastInputMask", (LayerMask)(1 << HudLayer));
        Host.Set(main.gameObject.AddComponent<CameraNavigation>(), "_guiCamera", gui.GetComponent<Camera>());

        // Timer: four digit places, the tick player prefab, and the nav button the win zooms to.
        CountDownTimer timer = Root<CountDownTimer>();
        timer.gameObject.AddComponent<Animator>();
        timer.gameObject.AddComponent<AudioSource>();
        timer.digitPlaceholders = Enumerable.Range(0, 4).Select(i => Host.Child(timer.gameObject, "Digit" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();
        timer.digits = Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("Digits/" + i)).ToArray();
        GameObject ticks = Host.Prefab("BackgroundTicksPlayer", typeof(MenuBackgroundTicks));
        Ticking(ticks.GetComponent<MenuBackgroundTicks>());
        timer.backgroundTicksPlayerPrefab = ticks;
        NavTo(timer.gameObject, "TimerNavButton").transform.position = new Vector3(0f, -4.3f, 0f);
        HelperTimer helper = Root<HelperTimer>();
        helper.gameObject.AddComponent<Animator>();
        Host.Child(helper.gameObject, "Digits", typeof(TextMeshProUGUI)); // it reads its digits from its second and third child
        Root<TimeSubtractionDisplay>().gameObject.AddComponent<Animator>();
        Root<EyeLidsEffect>().gameObject.AddComponent<Animator>();
        Root<WinFadePanel>().gameObject.AddComponent<Animator>();
        Root<FinalExplosion>().gameObject.SetActive(false);
        CoverInstruction hint = Root<CoverInstruction>();
        hint.gameObject.AddComponent<FaderUITMText>();
        Fading(false, hint);

        // Slots: each holds its arm indicator and the nav button that zooms to it; the module comes in at Start.
        ModulesManager modules = Root<ModulesManager>();
        modules.moduleSlots = new Transform[slots];
        for (int i = 0; i < slots; i++)
        {
            GameObject slot = new GameObject("ModuleSlot" + (i + 1));
            slot.transform.position = new Vector3(-5f + 5f * (i % 3), i < 3 ? 1f : -2.5f, 0f);
            Host.Child(slot, "ArmIndicator", typeof(Animator), typeof(ArmIndicatorShine));
            NavTo(slot, "NavButton");
            modules.moduleSlots[i] = slot.transform;
        }
        new GameObject("InteriorBackground");
        new GameObject("BorderCover");
        new GameObject("MainCover", typeof(Animator), typeof(MainCover));
        Root<MainBattery>().batteryPaths = Enumerable.Range(0, 3).Select(i => "Batteries/Battery" + i).ToArray();
        Root<MainSerialNumber>().serialNumbers = new[] { "AX-4521", "KT-0937", "PL-7716" };
        InitialExplosive explosive = Root<InitialExplosive>();
        explosive.eplosivePrefabsPaths = Enumerable.Range(0, 5).Select(i => "Explosives/Explosive" + i).ToArray();
        explosive.bigFontSuffix = "_BigFont";

        // HUD: quit button and dialog, zoom-out icon, the flashlight and breathe buttons.
        foreach (S2D_Button button in new[] { overlay.quitButton, overlay.zoomOutIcon, Host.Get<S2D_Button>(overlay, "_yesQuitBtn"), Host.Get<S2D_Button>(overlay, "_noStayBtn") }) Hud(button);
        overlay.quitOverlay.gameObject.AddComponent<Animator>();
        S2D_Button closing = Hud(Host.Get<S2D_Button>(overlay, "_popupClosingButton"));
        closing.GetComponent<BoxCollider2D>().size = new Vector2(20f, 12f);
        closing.transform.position = new Vector3(0f, 0f, 1f);
        overlay.quitOverlay.myClosingPanel = closing.gameObject;
        closing.gameObject.SetActive(false);
        overlay.debugInfoPanel.gameObject.AddComponent<Image>();
        overlay.startingStory = Root<StartingStory>().gameObject;
        foreach (GameButton button in new[] { GameButton.CancelAndZoomOut, GameButton.MenuOptions }) overlay.gameObject.AddComponent<S2D_GameButtonTriggerer>().GameButton = button;
        FlashlightStatusButton flashlight = Hud(Host.Child(gui, "FlashlightStatusButton", typeof(BoxCollider2D), typeof(FlashlightStressIconsAdjuster), typeof(FlashlightStatusButton)).GetComponent<FlashlightStatusButton>());
        flashlight.gameObject.layer = 5;
        Fading(true, flashlight.myButtonIcon, flashlight.batteryChangeFader);
        Fading(false, flashlight.myInstructionText, flashlight.myButtonLabel, flashlight.myHoldTimerFader);
        flashlight.holdTimerTexts = new[] { "3", "2", "1" };
        flashlight.batteryChangeSprites = Enumerable.Range(0, 3).Select(i => Resources.Load<Sprite>("BatteryChange/" + i)).ToArray();
        flashlight.batteryReplaceSounds = new[] { Host.Clip("batteryReplace", 0.5f) };
        overlay.flashLightStatus = flashlight.gameObject;
        ReduceStressButton breathe = Hud(Host.Child(gui, "ReduceStressButton", typeof(BoxCollider2D), typeof(FlashlightStressIconsAdjuster), typeof(ReduceStressButton)).GetComponent<ReduceStressButton>());
        breathe.gameObject.layer = 5;
        Fading(true, breathe.myButtonIcon);
        Fading(false, breathe.myInstructionText, breathe.myButtonLabelText);

        // Starting story: texts and pictures that fade in, the skip panel behind, the OK button.
        StartingStory story = Root<StartingStory>();
        story.gameObject.AddComponent<S2D_GameButtonTriggerer>().GameButton = GameButton.CancelAndZoomOut;
        foreach (LabelTranslator label in new[] { story.venueDescription, story.evacStatus })
        {
            label.gameObject.AddComponent<TextMeshProUGUI>();
            Host.Set(label, "mode", TranslateMode.WaitForCall);
        }
        Fading(true, story.background, story.phoneImage, story.messageCloud);
        Fading(false, story.mainVenueDescription, story.evacuationStatus, story.drTiNTsMessageFader, story.killedLabel);
        story.phoneImage.name = "Phone";
        story.messageCloud.name = "Cloud";
        story.intervals = new[] { 0.5f, 1f, 0.5f, 0.5f, 1f, 1f, 0.5f };
        StartingStoryPanel skip = story.skipPanel.AddComponent<StartingStoryPanel>();
        skip.startingStory = story;
        Hud(skip).transform.position = new Vector3(0f, 0f, 1f);
        ((RectTransform)skip.transform).sizeDelta = new Vector2(20f, 12f);
        Hud(story._okButton);
        story._evacuationInProgressTerm = "StartingStory/EVACUATION_IN_PROGRESS";
        story._evacutaionImpossibleTerm = "StartingStory/EVACUATION_IMPOSSIBLE";
        Root<CivilianCasulties>()._civlianCountTerm = "StartingStory/CIVILIANS_IN_DANGER";
        DebugTools(overlay, gui);
    }

    // Debug tools, each holder removed from a release build by its DevBuildElement: the info panel's slot
    // lines and the hidden button on the quit dialog that opens it; a debug screen with auto win, the hidden
    // button that clears the screen, the effect and light buttons, and the dropdowns that rebuild this bomb
    // (DebugGenerateButton) or set the modules of the next one (CustomModuleGenerator). The UI's clicks,
    // sliders and dropdowns call their methods, as the scene file wires them.
    static void DebugTools(OverlayBehaviour overlay, GameObject gui)
    {
        DebugInfoPanel info = overlay.debugInfoPanel;
        info.slotInfos = Enumerable.Range(1, 6).Select(i => Host.Child(info.gameObject, "Slot" + i, typeof(Text)).GetComponent<Text>()).ToArray();
        GameObject hidden = new GameObject("QuitHiddenButton", typeof(BoxCollider2D), typeof(DevBuildElement), typeof(QuitHiddenButton));
        hidden.transform.SetParent(overlay.quitOverlay.myBody.transform);
        Hud(hidden.GetComponent<QuitHiddenButton>()).debugInfoPanel = info;
        foreach (GameButton button in new[] { GameButton.MenuOptions, GameButton.FixFlashlight })
        {
            S2D_GameButtonTriggerer triggerer = hidden.AddComponent<S2D_GameButtonTriggerer>();
            triggerer.GameButton = button;
            triggerer.RelayButtonState = ButtonState.Any;
        }

        GameObject tools = Host.Child(gui, "DebugTools", typeof(DevBuildElement));
        Hud(Host.Child(tools, "AutoWinButton", typeof(BoxCollider2D), typeof(StandardButton), typeof(AutoWinButton)).transform);
        Hud(Host.Child(tools, "PrepareScreenHiddenButton", typeof(BoxCollider2D), typeof(PrepareScreenHiddenButton)).transform);
        GameObject pickers = Host.Prefab("SlotPickers", typeof(DebugSlotPickersBehaviour));
        Host.Child(tools, "DebugGenerateButton", typeof(DebugGenerateButton)).GetComponent<DebugGenerateButton>().dropdownsPrefab = pickers;
        Host.Child(tools, "CustomModuleGenerator", typeof(CustomModuleGenerator)).GetComponent<CustomModuleGenerator>().dropdownsPrefab = pickers;
        Host.Child(tools, "EffectsButton", typeof(Image), typeof(EffectsButtons));
        GameObject flashLights = new GameObject("FlashLights");
        for (int i = 0; i < 2; i++) Host.Child(flashLights, "FlashLight" + i, typeof(Light));
        Host.Child(tools, "LightEffectsButton", typeof(Image), typeof(LightEffectsButton)).GetComponent<LightEffectsButton>().flashLights = flashLights.GetComponentsInChildren<Light>();
    }

    // The ticks player's clip plays from its start, looping.
    public static void Ticking(MenuBackgroundTicks ticks)
    {
        ticks.ticksAudioSource.clip = Host.Clip("ticks", 2f);
        ticks.ticksAudioSource.loop = true;
    }
}
