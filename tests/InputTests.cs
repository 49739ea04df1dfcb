using FenteTor.UI;
using InControl;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// J30 touch, game buttons and focus navigation.
public class InputTests
{
    public InputTests()
    {
        Host.Reset();
    }

    static S2D_Button PlaceButton(string name, Vector3 position)
    {
        GameObject go = new GameObject(name, typeof(BoxCollider2D), typeof(S2D_Button));
        go.transform.position = position;
        return go.GetComponent<S2D_Button>();
    }

    [Fact]
    public void TouchOnAButtonTriggersItsActionOnceAndADisabledOneDoesNothing()
    {
        S2D_Button button = null, disabled = null;
        Host.RegisterScene("touch", 0, new System.Type[0], () =>
        {
            Camera.main.gameObject.AddComponent<S2D_Raycaster>();
            button = PlaceButton("Button", new Vector3(2f, 1f, 0f));
            disabled = PlaceButton("Disabled", new Vector3(-2f, 1f, 0f));
        });
        Host.Start("touch");
        Host.Step();
        int triggered = 0, triggeredDisabled = 0;
        button.E_ActionTriggered += c => triggered++;
        disabled.E_ActionTriggered += c => triggeredDisabled++;
        disabled.Disable("test");

        Host.Tap(button.gameObject);
        Host.Tap(disabled.gameObject);
        Host.Run(1f);

        Assert.Equal(1, triggered);
        Assert.Equal(0, triggeredDisabled);
    }

    [Fact]
    public void CancelOnAnAttachedPadLoadsTheMenuSceneBackScene()
    {
        GameScenes.Register();
        Host.RegisterScene("01e_Stats", 5, new[] { typeof(DevicesManager), typeof(StatsScene) },
            () => Host.Set(Object.FindObjectOfType<StatsScene>(), "_backSceneName", "01a_Start"));
        Host.Start("01e_Stats");
        Host.Step();
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);

        pad.Action2.SetValue(1f);
        Host.Step();
        pad.Action2.SetValue(0f);
        Host.Step();

        Assert.Equal("01a_Start", Host.ActiveScene);
    }
}
