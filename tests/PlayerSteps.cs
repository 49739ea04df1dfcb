using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

// The steps a player takes into a scene and on the bomb, shared by the test classes. Animation events
// are called where their clips would call them.
static class PlayerSteps
{
    public static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    // Opens a scene after the intro, which holds the managers that last through every scene.
    public static void AfterIntro(string scene)
    {
        Host.Start(GameScenes.Intro);
        Host.Step();
        Host.Start(scene);
    }

    // A pad's button pressed for a frame and let go.
    public static void Press(InControl.InputControl control)
    {
        control.SetValue(1f);
        Host.Step();
        control.SetValue(0f);
        Host.Step();
    }

    public static void CloseStory()
    {
        Host.Run(8f);
        Host.Tap(Find<StartingStory>()._okButton.gameObject);
        Host.Run(2f);
    }

    public static void Unscrew(CoverScrew screw)
    {
        Host.Tap(screw.gameObject);
        screw.SendMessage("DestroyScrew");
    }

    public static void CoverMovedAway()
    {
        foreach (string clipEvent in new[] { "AdjustTickSoundOnTimer", "EnableNavButtons", "DestroyCover" }) Find<MainCover>().SendMessage(clipEvent);
    }

    public static void RemoveCover()
    {
        foreach (CoverScrew screw in Object.FindObjectsOfType<CoverScrew>()) Unscrew(screw);
        Host.Step();
        CoverMovedAway();
        Host.Run(1.5f);
    }

    // Zooms the bomb camera to the module in a slot.
    public static T ZoomTo<T>(Transform slot) where T : Component
    {
        Host.Tap(slot.GetComponentInChildren<NavButton>().gameObject);
        Host.Run(1.5f);
        return slot.GetComponentInChildren<T>();
    }
}
