using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

// Menu scenes: how to play, main menu, settings, credits, stats, loading.
public static partial class GameScenes
{
    static partial void RegisterMenus()
    {
        Scene("01a_HowToPlay", new[] { typeof(HowToPlayScene) }, Touchable);
        Scene("01a_Start", new[] { typeof(MainMenuScene) }, Touchable);
        Scene("01b_Settings", new[] { typeof(SettingsScene) }, Touchable);
        Scene(Credits, new[] { typeof(CreditsScene) }, Touchable);
        Scene("01e_Stats", new[] { typeof(StatsScene) }, Touchable);
        Scene("01h_LoadingScene", new[] { typeof(LoadingScene) });
    }
}
