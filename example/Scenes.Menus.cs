using FenteTor.UI;
using StandIn;
using UnityEngine;

// Menu scenes: how to play, main menu, settings, credits, stats, loading.
public static partial class GameScenes
{
    static partial void RegisterMenus()
    {
        Scene("01a_HowToPlay", new[] { typeof(HowToPlayScene) }, Touchable);
        Scene("01a_Start", new[] { typeof(MainMenuScene) }, Touchable);
    }

    // Touches reach the scene through the raycaster on its main camera.
    static void Touchable()
    {
        Camera.main.gameObject.AddComponent<S2D_Raycaster>();
    }
}
