using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

// The game's scenes as the build lists them: the engine's part, since there are no scene files here.
// Each scene holds its scene script and the objects its scripts look for; setup sets the values a scene
// file would hold. The intro also holds the persistent managers that live through every later scene.
// The other Scenes.*.cs files register the rest, by area.
public static partial class GameScenes
{
    public const string Intro = "00_Intro";
    public const string Splash = "00_Splash";
    public const string Credits = "01d_Credits";

    static readonly string[] BuildOrder =
    {
        Intro, Splash, "01a_HowToPlay", "01a_Start", "01b_Settings", "01c_DifficultySelect_F2P", "01c_DifficultySelect_Premium",
        Credits, "01e_Stats", "01g_CustomDifficultyWizzard", "01h_LoadingScene", "01i_AboutFull",
        "02a_MainBeginner", "02b_MainNormal", "02c_MainExpert", "02d_ExpertManual",
        "03a_Win", "03a_WinSecondary", "03b_Lose", "03c_RateForReward", "03d_RateNoReward"
    };

    public static void Register()
    {
        Scene(Intro, new[] { typeof(SplashIntro), typeof(InitialConfig), typeof(SoundManager), typeof(MenuBackgroundTicks), typeof(SoftwareCursor),
            typeof(GlobalStatsDisplayer), typeof(IAP_Manager), typeof(SocialManager), typeof(FacebookManager), typeof(DevicesManager) }, () =>
        {
            SplashIntro intro = Object.FindObjectOfType<SplashIntro>();
            Host.Set(intro, "_movieFileName", "intro.mp4");
            Host.Set(intro, "_nextSceneName", Splash);
            SoundManager sound = Object.FindObjectOfType<SoundManager>();
            sound.sfxChannels = new[] { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };
            // The menu music starts with the menus (its own delay, not on awake) and plays on through them.
            MenuBackgroundTicks ticks = Object.FindObjectOfType<MenuBackgroundTicks>();
            Ticking(ticks);
            ticks.musicAudioSource.clip = Host.Clip("menuMusic", 120f);
            ticks.musicAudioSource.loop = true;
            ticks.musicAudioSource.playOnAwake = false;
            Host.Set(ticks, "_playMusicOnStart", true);
        });
        Scene(Splash, new[] { typeof(SplashScreen) }, () => Object.FindObjectOfType<SplashScreen>().splashScreenDuration = 3f);
        RegisterMenus();
        RegisterPurchase();
        RegisterChoosing();
        RegisterGame();
        RegisterAfterGame();
        RegisterManual();
        RegisterModule1();
        RegisterModule7();
        RegisterModule8();
        RegisterModule9();
    }

    static partial void RegisterMenus();
    static partial void RegisterPurchase();
    static partial void RegisterChoosing();
    static partial void RegisterGame();
    static partial void RegisterAfterGame();
    static partial void RegisterManual();
    // The puzzle modules' prefabs, each replacing the plain module registered for its path.
    static partial void RegisterModule1();
    static partial void RegisterModule7();
    static partial void RegisterModule8();
    static partial void RegisterModule9();

    static int _placed;

    // Registers a scene under its place in the build order.
    static void Scene(string name, Type[] roots, Action setup = null)
    {
        Host.RegisterScene(name, Array.IndexOf(BuildOrder, name), roots, () =>
        {
            _placed = 0;
            if (setup != null) setup();
        });
    }

    // Touches reach a scene through the raycaster on its main camera.
    static void Touchable()
    {
        Camera.main.gameObject.AddComponent<FenteTor.UI.S2D_Raycaster>();
    }

    // Lays a touchable object (a button the scene file would have placed) out on its own spot of the
    // screen, with a box collider, so a touch at its screen point reaches it.
    public static T Place<T>(T target) where T : Component
    {
        if (target.GetComponent<BoxCollider2D>() == null) target.gameObject.AddComponent<BoxCollider2D>();
        target.transform.position = new Vector3(-8f + 1.5f * (_placed % 11), 4f - 1.5f * (_placed / 11), 0f);
        _placed++;
        return target;
    }
}
