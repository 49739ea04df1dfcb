/*
 * Drives the input layer through Host with touch taps, pad and keyboard buttons, pad direction on
 * the touch platform, button looks, show and hide, toggles, drag scrolling and singleton setup.
 * Each test registers a scene and starts it. It then advances single frames with Host.Step or
 * simulated seconds with Host.Run, and asserts on component state, on private fields read through
 * Host.Get, or on messages counted in Host.Log. References captured inside a scene's setup
 * callback are read only after StartTouchScene has started and stepped that scene, so they are
 * filled by then.
 */
using System.Linq;
using FenteTor.GameInput;
using FenteTor.UI;
using InControl;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// J30 touch, game buttons and focus navigation.
public class InputTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. It resets the host
    /// and takes every player's controller away, so a pad or keyboard assigned in one test cannot
    /// answer in the next.
    /// </summary>
    public InputTests()
    {
        Host.Reset();
        foreach (Player p in PlayersManager.I.GetAllPlayers()) p.UnassignController();
    }

    /// <summary>
    /// Adds a BoxCollider2D and the requested button type (S2D_Button when type is null) to a new
    /// object at a world position. GetComponent&lt;S2D_Button&gt; also returns a derived component,
    /// which is why the toggle test can cast the result to S2D_Toggle_Simple.
    /// </summary>
    static S2D_Button PlaceButton(string name, Vector3 position, System.Type type = null)
    {
        GameObject go = new GameObject(name, typeof(BoxCollider2D), type ?? typeof(S2D_Button));
        go.transform.position = position;
        return go.GetComponent<S2D_Button>();
    }

    // A scene of touchable objects, built by the setup as a scene file would hold them.
    static void StartTouchScene(System.Action setup, params System.Type[] roots)
    {
        // The callback first adds an S2D_Raycaster to the main camera and only then runs setup, so
        // the camera is ready to raycast before any touchable object exists.
        Host.RegisterScene("touch", 0, roots, () =>
        {
            Camera.main.gameObject.AddComponent<S2D_Raycaster>();
            setup();
        });
        Host.Start("touch");
        // One frame lets the new scene's components start before the caller touches the references
        // set in setup.
        Host.Step();
    }

    [Fact]
    public void TouchOnAButtonTriggersItsActionOnceAndADisabledOneDoesNothing()
    {
        S2D_Button button = null, disabled = null;
        StartTouchScene(() =>
        {
            button = PlaceButton("Button", new Vector3(2f, 1f, 0f));
            disabled = PlaceButton("Disabled", new Vector3(-2f, 1f, 0f));
        });
        int triggered = 0, triggeredDisabled = 0;
        button.E_ActionTriggered += c => triggered++;
        disabled.E_ActionTriggered += c => triggeredDisabled++;
        // The disabled button keeps its handler, so a zero count below shows the tap was ignored,
        // not merely unheard.
        disabled.Disable("test");

        // Two taps in a row on the same button must still give exactly one trigger once the
        // one-second run has covered the action delay.
        Host.Tap(button.gameObject);
        Host.Tap(button.gameObject);
        Host.Tap(disabled.gameObject);
        Host.Run(1f);

        Assert.Equal(1, triggered);
        Assert.Equal(0, triggeredDisabled);
    }

    [Fact]
    public void CancelOnAnAttachedPadLoadsTheMenuSceneBackScene()
    {
        // GameScenes.Register supplies the game's scenes. StatsScene is registered with
        // _backSceneName set to 01a_Start, the scene expected after cancel.
        GameScenes.Register();
        Host.RegisterScene("01e_Stats", 5, new[] { typeof(DevicesManager), typeof(StatsScene) },
            () => Host.Set(Object.FindObjectOfType<StatsScene>(), "_backSceneName", "01a_Start"));
        Host.Start("01e_Stats");
        Host.Step();
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);

        // Action2 is held for one frame and released for one; the scene change is checked only
        // after the release frame.
        pad.Action2.SetValue(1f);
        Host.Step();
        pad.Action2.SetValue(0f);
        Host.Step();

        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    // The platform is touch-only: MenuNavigation keeps touch mode, so a pad's direction and submit
    // reach FocusNavigationManager and VirtualPointer but move no focus and press nothing.
    [Fact]
    public void OnTheTouchPlatformAPadDirectionMovesNoFocusAndSubmitsNothing()
    {
        S2D_Button left = null, right = null;
        StartTouchScene(() =>
        {
            left = PlaceButton("Left", new Vector3(-2f, 0f, 0f));
            right = PlaceButton("Right", new Vector3(2f, 0f, 0f));
            left.gameObject.AddComponent<FocusableElement>();
            right.gameObject.AddComponent<FocusableElement>();
        }, typeof(DevicesManager));
        int triggered = 0;
        left.E_ActionTriggered += c => triggered++;
        right.E_ActionTriggered += c => triggered++;
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);

        // Right is held for half a second, then Action1 is pressed for one frame. Both run long
        // enough to move focus or press a button if touch mode let them.
        pad.Direction.SetValue(1f, 0f);
        Host.Run(0.5f);
        pad.Direction.SetValue(0f, 0f);
        pad.Action1.SetValue(1f);
        Host.Step();
        pad.Action1.SetValue(0f);
        Host.Run(0.5f);

        Assert.Equal(NavigationMode.TouchBased, MenuNavigation.I.CurrentMode);
        // The pointer is still at its starting position, so the pad direction never moved it, and
        // _currentFocus is still null, so no element was focused.
        Assert.Equal(new Vector3(0f, -2000f, 0f), VirtualPointer.I.WorldPosition);
        Assert.Null(Host.Get<FocusableElement>(FocusNavigationManager.I, "_currentFocus"));
        Assert.Equal(0, triggered);
    }

    [Fact]
    public void PadAndKeyboardReachTheListenersAndADetachedPadIsDropped()
    {
        // One listener object carries ListenerTest, two S2D_GameButtonTriggerers for Activate and
        // CancelAndZoomOut relaying any button state, and both movement triggerers. Every count
        // below comes from the lines they log.
        StartTouchScene(() =>
        {
            GameObject listener = new GameObject("Listener", typeof(ListenerTest));
            foreach (GameButton b in new[] { GameButton.Activate, GameButton.CancelAndZoomOut })
            {
                S2D_GameButtonTriggerer t = listener.AddComponent<S2D_GameButtonTriggerer>();
                t.GameButton = b;
                t.RelayButtonState = ButtonState.Any;
            }
            listener.AddComponent<S2D_MovementTriggerer>();
            listener.AddComponent<S2D_RepeatedMovementTriggerer>();
        }, typeof(DevicesManager));
        InputDevice pad = new InputDevice("Pad");
        InputManager.AttachDevice(pad);
        Host.Run(1f);
        // Counts log entries that start with the given text over the whole run. The later Activate
        // and CancelAndZoomOut totals therefore include the earlier pad input.
        System.Func<string, int> logged = text => Host.Log.Count(e => e.message.StartsWith(text));

        pad.Action1.SetValue(1f);
        // Holding Action1 for two frames before release lets ButtonHeld be logged at least once
        // between one ButtonDown and one ButtonUp.
        Host.Step(2);
        pad.Action1.SetValue(0f);
        Host.Step();
        pad.Direction.SetValue(0f, 1f);
        // Over a 0.6 second hold of up, Movement is logged at least 30 times but RepeatedMovement
        // exactly 3, so the repeated triggerer fires only at intervals.
        Host.Run(0.6f);
        pad.Direction.SetValue(0f, 0f);
        Host.Step();

        Assert.Equal(1, logged("ButtonDown: Activate"));
        Assert.True(logged("ButtonHeld: Activate") >= 1);
        Assert.Equal(1, logged("ButtonUp: Activate"));
        Assert.True(logged("Movement: (0.00, 1.00)") >= 30);
        Assert.Equal(3, logged("RepeatedMovement: (0.00, 1.00)"));

        // Once detached, no player has a pad, and Action2 on it logs no CancelAndZoomOut.
        InputManager.DetachDevice(pad);
        Assert.False(DevicesManager.I.AnyPlayerHasGamePad());
        pad.Action2.SetValue(1f);
        Host.Step();
        Assert.Equal(0, logged("ButtonDown: CancelAndZoomOut"));

        // Player one gets the keyboard before any key is pressed. Backspace and Escape then give
        // CancelAndZoomOut (0 + 2 = 2) and Return gives Activate (1 from the pad + 1 = 2).
        PlayersManager.I.GetPlayer(PlayerNo.One).AssignKeyboardController();
        Host.Press(KeyCode.Backspace);
        Host.Press(KeyCode.Escape);
        Host.Press(KeyCode.Return);
        Assert.Equal(2, logged("ButtonDown: CancelAndZoomOut"));
        Assert.Equal(2, logged("ButtonDown: Activate"));
    }

    [Fact]
    public void TouchShowsTheButtonStatesThroughItsVisualBehaviours()
    {
        S2D_Button button = null;
        Sprite normal = Resources.Load<Sprite>("normal"), pressed = Resources.Load<Sprite>("pressed");
        StartTouchScene(() =>
        {
            button = PlaceButton("Button", new Vector3(2f, 1f, 0f));
            button.gameObject.AddComponent<Image>();
            // Only the pressed colour is set, to red, so a red body shows the colour swap acting
            // on press.
            Host.Set(button.gameObject.AddComponent<S2D_BVB_ColorSwap_Image>(), "_pressedDownColor", Color.red);
            button.gameObject.AddComponent<S2D_BVB_ScaleChange_Simple>();
            S2D_BVB_SpriteSwap_Image swap = button.gameObject.AddComponent<S2D_BVB_SpriteSwap_Image>();
            Host.Set(swap, "_normalSprite", normal);
            Host.Set(swap, "_pressedDownSprite", pressed);
        });
        Image body = button.GetComponent<Image>();
        Vector2 point = Host.ScreenPoint(button.gameObject);

        // Touch held without release: the button is Pressed, with red colour, the pressed sprite
        // and x scale 0.95, each from a different visual behaviour.
        Host.TouchBegin(point);
        Host.Step();
        Assert.Equal(S2D_ButtonVisualState.Pressed, button.CurrentState);
        Assert.Equal(Color.red, body.color);
        Assert.Same(pressed, body.sprite);
        Assert.Equal(0.95f, button.transform.localScale.x, 3);

        // Right after release the pressed look still holds for a frame. Only after 0.3 seconds do
        // the sprite, state and scale return and the colour leave red.
        Host.TouchEnd();
        Host.Step();
        Assert.Equal(Color.red, body.color);
        Assert.Same(pressed, body.sprite);
        Host.Run(0.3f);
        Assert.Same(normal, body.sprite);
        Assert.Equal(S2D_ButtonVisualState.Normal, button.CurrentState);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.NotEqual(Color.red, body.color);

        button.Disable("test");
        // Disable tints the image grey with 0.7 on each colour channel and full alpha.
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f, 1f), body.color);
    }

    // Enabled again, a button loses the disabled tint; switched off during its action delay, it still
    // answers the next tap.
    [Fact]
    public void AButtonDropsItsDisabledTintAndAnswersAgainAfterBeingSwitchedOffInItsDelay()
    {
        S2D_Button button = null;
        StartTouchScene(() =>
        {
            button = PlaceButton("Button", Vector3.zero);
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<S2D_BVB_SpriteSwap_Image>();
        });
        int triggered = 0;
        button.E_ActionTriggered += c => triggered++;

        button.Disable("test");
        // Disable followed by ReEnable with the same reason leaves the image white, with no tint.
        button.ReEnable("test");
        Assert.Equal(Color.white, button.GetComponent<Image>().color);

        // The object is switched off and on between two taps, inside the delay after the first.
        // The half-second run covers the delay, and exactly one action is counted.
        Host.Tap(button.gameObject);
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Host.Tap(button.gameObject);
        Host.Run(0.5f);
        Assert.Equal(1, triggered);
    }

    [Fact]
    public void ATapSwitchesTheToggleAndItsSprite()
    {
        S2D_Toggle_Simple toggle = null;
        Sprite on = Resources.Load<Sprite>("on"), off = Resources.Load<Sprite>("off");
        StartTouchScene(() =>
        {
            toggle = (S2D_Toggle_Simple)PlaceButton("Toggle", Vector3.zero, typeof(S2D_Toggle_Simple));
            // The toggle's image and sprites are private fields, so they are set through Host.Set
            // before the first frame.
            Host.Set(toggle, "_affectedImage", toggle.gameObject.AddComponent<Image>());
            Host.Set(toggle, "_enabledSprite", on);
            Host.Set(toggle, "_disabledSprite", off);
        });
        int changes = 0;
        toggle.E_ToggleStateChanged += () => changes++;

        // The first tap sets Enabled with the on sprite and the second sets Disabled with the off
        // sprite. Each raises E_ToggleStateChanged once, 2 in all.
        Host.Tap(toggle.gameObject);
        Host.Run(0.3f);
        Assert.Equal(ToggleState.Enabled, toggle.CurrentToggleState);
        Assert.Same(on, toggle.GetComponent<Image>().sprite);

        Host.Tap(toggle.gameObject);
        Host.Run(0.3f);
        Assert.Equal(ToggleState.Disabled, toggle.CurrentToggleState);
        Assert.Same(off, toggle.GetComponent<Image>().sprite);
        Assert.Equal(2, changes);
    }

    [Fact]
    public void ADragScrollsTheContentAndItSpringsBackInsideItsBounds()
    {
        S2D_ContentScroll scroll = null;
        RectTransform content = null;
        StartTouchScene(() =>
        {
            // The frame carries both the scroll and the touch scroll on one object, scaled by 0.01
            // and sized 800 by 600, with a content child 800 by 1000.
            GameObject frame = new GameObject("Scroll", typeof(BoxCollider2D), typeof(S2D_ContentScroll), typeof(S2D_TouchScroll));
            frame.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            ((RectTransform)frame.transform).sizeDelta = new Vector2(800f, 600f);
            content = (RectTransform)new GameObject("Content").transform;
            content.SetParent(frame.transform, false);
            content.sizeDelta = new Vector2(800f, 1000f);
            scroll = frame.GetComponent<S2D_ContentScroll>();
            Host.Set(scroll, "_listenForContentChanges", true);
            S2D_TouchScroll touch = frame.GetComponent<S2D_TouchScroll>();
            // S2D_TouchScroll drives the scroll given as _mainScroller and measures against
            // _baseRect, here the frame itself.
            Host.Set(touch, "_mainScroller", scroll);
            Host.Set(touch, "_baseRect", frame.transform);
        });
        // With _listenForContentChanges on, half a second is enough for the scroll to pick up the
        // content size and report MaxY as 500.
        Host.Run(0.5f);
        Assert.Equal(500f, scroll.MaxY);
        Vector2 start = Host.ScreenPoint(scroll.gameObject);

        Host.TouchBegin(start);
        Host.Step(2);
        // A 108-pixel screen drag downward moves the content to y = -100, checked to one decimal
        // place.
        Host.TouchMove(start + new Vector2(0f, -108f));
        Host.Step(2);
        Assert.Equal(-100f, content.anchoredPosition.y, 1);
        // Let go below zero, the content springs back to within half a unit of 0 in five seconds.
        Host.TouchEnd();
        Host.Run(5f);
        Assert.InRange(content.anchoredPosition.y, -0.5f, 0.5f);

        Host.TouchBegin(start);
        Host.Step(2);
        // A 216-pixel drag upward puts it near 200. After release it stays between 200 and 501, so
        // it neither falls back below where it was let go nor passes MaxY by more than a unit.
        Host.TouchMove(start + new Vector2(0f, 216f));
        Host.Step(2);
        Assert.InRange(content.anchoredPosition.y, 199f, 201f);
        Host.TouchEnd();
        Host.Run(5f);
        Assert.InRange(content.anchoredPosition.y, 200f, 501f);

        // In a paused game the flick past the top still slows and springs back.
        Time.timeScale = 0f;
        // The position is reset to 0 so the same downward drag as before goes past the top again,
        // this time with time stopped.
        scroll.SetCurrentScrollValue(0f);
        Host.TouchBegin(start);
        Host.Step(2);
        Host.TouchMove(start + new Vector2(0f, -108f));
        Host.Step(2);
        Host.TouchEnd();
        Host.Run(5f);
        Assert.InRange(content.anchoredPosition.y, -0.5f, 0.5f);
    }

    [Fact]
    public void HidingAButtonFadesAndShrinksItOverTheClockAndShowingBringsItBack()
    {
        S2D_Button button = null, simple = null;
        StartTouchScene(() =>
        {
            button = PlaceButton("Button", Vector3.zero);
            button.gameObject.AddComponent<S2D_SHB_FadeInOut>();
            button.gameObject.AddComponent<S2D_SHB_ScalePunchTween>();
            simple = PlaceButton("Simple", new Vector3(2f, 0f, 0f));
            simple.gameObject.AddComponent<S2D_SHB_Simple>();
        });
        // The fade behaviour works through the button's CanvasGroup, read here after setup.
        CanvasGroup group = button.GetComponent<CanvasGroup>();

        // Hide disables the button at once. At 0.15 seconds, alpha and scale are both between 0.2
        // and 0.8. By 0.45 seconds both reach 0 and the object is inactive.
        button.Hide();
        Assert.True(button.IsDisabled);
        Host.Run(0.15f);
        Assert.InRange(group.alpha, 0.2f, 0.8f);
        Assert.InRange(button.transform.localScale.x, 0.2f, 0.8f);
        Host.Run(0.3f);
        Assert.Equal(0f, group.alpha, 3);
        Assert.Equal(0f, button.transform.localScale.x, 3);
        Assert.False(button.gameObject.activeSelf);

        // Show reactivates and re-enables at once. After 0.6 seconds, alpha and scale are back to
        // 1, and the group is interactable and blocks raycasts again.
        button.Show();
        Assert.True(button.gameObject.activeSelf);
        Assert.False(button.IsDisabled);
        Host.Run(0.6f);
        Assert.Equal(1f, group.alpha);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        Assert.True(group.interactable && group.blocksRaycasts);

        // Shown again halfway through hiding, it stays shown; a hide after two delayed shows holds.
        button.Hide();
        Host.Run(0.15f);
        button.Show();
        Host.Run(0.6f);
        Assert.True(button.gameObject.activeSelf);
        Assert.Equal(1f, button.transform.localScale.x, 3);
        // Two Show calls delayed by 0.5 seconds and then a Hide: after a second, past both delays,
        // the object is still inactive.
        simple.Show(0.5f);
        simple.Show(0.5f);
        simple.Hide();
        Host.Run(1f);
        Assert.False(simple.gameObject.activeSelf);
    }

    // The pointer sent off screen says so; a controller with no pad reports no input; singletons read
    // before their Awake still set themselves up, and one that lived with its scene comes back after it.
    [Fact]
    public void AnOffScreenPointerSaysSoAPadlessControllerIsQuietAndSingletonsStandUp()
    {
        bool? offScreen = null;
        // The handler keeps the event's second argument, the off-screen flag.
        VirtualPointer.I.E_PointerMoved += (position, toOffScreen) => offScreen = toOffScreen;
        VirtualPointer.I.MoveOffScreen();
        Assert.True(offScreen);

        // A GamePadControl built with no device answers false and a zero vector instead of
        // throwing.
        GamePadControl padless = new GamePadControl(null);
        Assert.False(padless.GetButtonDown(GameButton.Activate));
        Assert.Equal(Vector2.zero, padless.GetMovement());

        Host.RegisterScene("first", 0, new[] { typeof(SoftwareCursor), typeof(DevicesManager) }, () =>
        {
            Assert.NotNull(SoftwareCursor.I);
            // DevicesManager is told not to survive scene loads, so after loading second,
            // DevicesManager.I being non-null shows it set itself up again.
            Host.Set(Object.FindObjectOfType<DevicesManager>(), "_isDontDestroyOnLoad", false);
        });
        Host.RegisterScene("second", 1);
        Host.Start("first");
        Host.Step();
        UnityEngine.SceneManagement.SceneManager.LoadScene("second");
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<SoftwareCursor>());
        Assert.NotNull(DevicesManager.I);
    }
}
