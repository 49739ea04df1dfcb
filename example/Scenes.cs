using System;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

// The game's scenes as the build lists them: the engine's part, since there are no scene files here.
// Each scene holds its scene script and the managers its scripts look for; the intro also holds the
// persistent managers that live through every later scene.
public static class GameScenes
{
    public const string Intro = "00_Intro";
    public const string Splash = "00_Splash";

    public static void Register()
    {
        Host.RegisterScene(Intro, 0, new[] { typeof(SplashIntro), typeof(InitialConfig), typeof(SoundManager), typeof(MenuBackgroundTicks),
            typeof(SoftwareCursor), typeof(GlobalStatsDisplayer), typeof(IAP_Manager), typeof(SocialManager), typeof(FacebookManager) },
            () =>
            {
                SplashIntro intro = Object.FindObjectOfType<SplashIntro>();
                Host.Set(intro, "_movieFileName", "intro.mp4");
                Host.Set(intro, "_nextSceneName", Splash);
                SoundManager sound = Object.FindObjectOfType<SoundManager>();
                sound.sfxChannels = new[] { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };
            });
        Host.RegisterScene(Splash, 1, new[] { typeof(SplashScreen) },
            () => Object.FindObjectOfType<SplashScreen>().splashScreenDuration = 3f);
        Host.RegisterScene("01a_HowToPlay", 2, typeof(HowToPlayScene), typeof(FenteTor.UI.S2D_Raycaster));
        Host.RegisterScene("01a_Start", 3, typeof(MainMenuScene), typeof(FenteTor.UI.S2D_Raycaster));
    }
}
