/*
 * Runs the in-game HUD around the bomb view. It turns clicks from its zoom-out, quit, yes, no and
 * popup-close buttons, and back or menu game buttons, into zooming, quit-dialog and level-end
 * actions. Scene input stays off until FinalizeStartingStory runs when the intro story closes; it
 * starts main-camera raycasting, shows the quit button and heart icon, and unloads the story
 * sprites. _isZoomedIn, which ZoomIn sets and ZoomOut clears, and QuitDialogShown decide what a
 * back press does. ExplodeAndEndLevel is the one-way exit: it sends end-of-game analytics, hides
 * the HUD and shows the explosion panel.
 */
using FenteTor.GameInput;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using S2DUI = FenteTor.UI;
using UnityEngine.UI;

public class OverlayBehaviour : MonoBehaviour, FenteTor.GameInput.IGameButtonsListener 
{
    [Header("Sounds")]
    [SerializeField]
    private AudioClip _zoomOutSound;


    [Header("Buttons")]
    public S2DUI.S2D_Button zoomOutIcon;
    public S2DUI.S2D_Button quitButton;
    [SerializeField]
    private S2DUI.S2D_Button _yesQuitBtn;
    [SerializeField]
    private S2DUI.S2D_Button _noStayBtn;
    [SerializeField]
    private S2DUI.S2D_Button _popupClosingButton;

    public S2DUI.S2D_Raycaster GUICameraTouchInput;

    [SerializeField]
    private bool _startingStoryClosed = false;

    public bool StartingStoryClosed {
        get { return _startingStoryClosed; }
    }

    /// <summary>
    /// True between EnableQuitDialog and DisableQuitDialog; OnGameButtonUp checks it so a back
    /// press closes the open dialog.
    /// </summary>
    public bool QuitDialogShown {get;private set;}

    private CameraNavigation mainCam;
    private MainCover cover;
    private S2DUI.S2D_Raycaster mainCameraTouchInput;

    public GameObject startingStory;

    [SerializeField]
    private bool _isZoomedIn = false;

    public CivilianCasulties civCounter;
    public StressIndicator stressHeartIcon;
    public GameObject flashLightStatus;
    public HelperTimer helperTimer;
    public CoverInstruction coverInstruction;
    public StandardPopup quitOverlay;
    public DebugInfoPanel debugInfoPanel;
    public FinalExplosion explodePanel;
    public EyeLidsEffect eyeEffect;

    private UnityEngine.Object phoneSprite;
    private UnityEngine.Object cloudSprite;

    /// <summary>
    /// Unscaled time of the last handled back or menu press, used to drop presses that come less
    /// than 0.5 s apart.
    /// </summary>
    private float _lastBackButtonPressTime=0.0f;

    void Start()
    {
        mainCam = FindObjectOfType<CameraNavigation>();
        cover = FindObjectOfType<MainCover>();

        // Needs an object named MainCamera. Only the GUI camera raycasts from the start; the main
        // camera's raycaster is found here but only started in FinalizeStartingStory, so the scene
        // takes no touches while the story is shown.
        mainCameraTouchInput = GameObject.Find("MainCamera").GetComponent<S2DUI.S2D_Raycaster>();
        startingStory.SetActive(true);
        GUICameraTouchInput.StartRaycasting();

        quitButton.E_ActionTriggered += OnButtonClicked;
        zoomOutIcon.E_ActionTriggered += OnButtonClicked;
        _yesQuitBtn.E_ActionTriggered += OnButtonClicked;
        _noStayBtn.E_ActionTriggered += OnButtonClicked;
        _popupClosingButton.E_ActionTriggered += OnButtonClicked;
    }

    /// <summary>
    /// All subscribed buttons share this handler and are matched by reference; the No button and
    /// the popup's close button both close the quit dialog.
    /// </summary>
    private void OnButtonClicked(S2DUI.S2D_Clickable clicked)
    {
        if (clicked == zoomOutIcon)
        {
            ZoomOut();
        }
        else if (clicked == quitButton)
        {
            EnableQuitDialog();
        }
        else if(clicked==_yesQuitBtn)
        {
            ExplodeAndEndLevel(true);
        }
        else if(clicked==_noStayBtn || clicked==_popupClosingButton)
        {
            DisableQuitDialog();
        }
    }

    public void FinalizeStartingStory()
    {
        // The sprite references are taken before the story is destroyed so UnloadPhoneSprite can
        // still release them; active objects named Phone and Cloud must exist at this moment.
        phoneSprite = GameObject.Find("Phone").GetComponent<Image>().sprite;
        cloudSprite = GameObject.Find("Cloud").GetComponent<Image>().sprite;
        startingStory.SetActive(false);
        Destroy(startingStory.gameObject);

        StartCoroutine(UnloadPhoneSprite());

        FindObjectOfType<DistractionEffects>().LightOn();
        mainCameraTouchInput.StartRaycasting();
        quitButton.Show(0f);
        stressHeartIcon.ShowHeartIcon();
        civCounter.isStartingStoryVisible = false;
        coverInstruction.StartCountdown();

        _startingStoryClosed = true;

        // Gestures, which StartingStory turned off, come back only here, and the focus pointer
        // becomes available and shows after 2.2 s.
        SelfSpawnSingletonGO<S2DUI.FocusNavigationManager>.I.GesturesDisabled=false;
        SelfSpawnSingletonGO<S2DUI.FocusNavigationManager>.I.ResetFocusSituation(0.3f);

        NonSpawnSingletonGO<FocusPointer>.I.IsAvailable = true;
        NonSpawnSingletonGO<FocusPointer>.I.ShowPointer(2.2f);
    }

    IEnumerator UnloadPhoneSprite()
    {
        // Waits 2 s, unloads both sprites, then yields frame by frame until UnloadUnusedAssets is
        // done, and only then forces a garbage collection.
        yield return new WaitForSeconds(2f);
        Resources.UnloadAsset(phoneSprite);
        Resources.UnloadAsset(cloudSprite);
        AsyncOperation unload = Resources.UnloadUnusedAssets();

        while (!unload.isDone)
            yield return null;

        System.GC.Collect();

        if (Debug.isDebugBuild)
        {
            Debug.Log("Unloaded phone and message cloud sprite assets and forced GC collection.");
        }
    }

    public void ZoomOut(float delayToCameraMovment = 0, bool withSound = false)
    {
        // A zero delay moves the camera at once; any other value schedules ZoomOutDelayed by name.
        // The HUD changes below happen immediately either way.
        if (delayToCameraMovment == 0)
        {
            mainCam.ZoomOut();
        }
        else
        {
            Invoke("ZoomOutDelayed", delayToCameraMovment);
        }

        if (withSound && _zoomOutSound != null)
        {
            SoundManager.Instance.PlayRandomizedSfx(_zoomOutSound, 0.9f, 1.2f);
        }

        helperTimer.Disable();
        // Cancels the icon show queued by ZoomIn, so zooming out within 1 s of zooming in does not
        // bring the zoom-out icon back afterwards.
        CancelInvoke("EnableZoomOutIcon");
        DisableZoomOutIcon();
        quitButton.Show(0.5f);
        _isZoomedIn = false;
    }

    void ZoomOutDelayed()
    {
        mainCam.ZoomOut();
    }

    public void ZoomIn(bool shouldEnableHelpTimer)
    {
        _isZoomedIn = true;
        // The zoom-out icon appears 1 s after zooming in. The helper timer starts only when the
        // caller asks for it.
        Invoke("EnableZoomOutIcon", 1f);
        if (shouldEnableHelpTimer)
        {
            helperTimer.Enable(1f);
        }
        quitButton.Hide();
    }

    public void EnableQuitDialog(){
        QuitDialogShown=true;
        // Stopping the main raycaster and disabling every nav button keeps the scene from taking
        // input behind the popup.
        mainCameraTouchInput.StopRaycasting();
        quitOverlay.ShowPopup();
        quitButton.Hide();
        mainCam.DisableAllNavButtons(true);

        NonSpawnSingletonGO<FocusPointer>.I.HidePointer(0f);
        SelfSpawnSingletonGO<S2DUI.FocusNavigationManager>.I.ResetFocusSituation(0.5f);
    }

    public void DisableQuitDialog() {
        QuitDialogShown=false;
        mainCameraTouchInput.StartRaycasting();
        quitOverlay.ClosePopup();
        quitButton.Show(0f);

        // Nav buttons come back only when the cover is off, so closing the dialog does not make
        // them clickable under the cover.
        if (!cover.isCoverOn)
        {
            mainCam.EnableAllNavButtons();
        }

        if (debugInfoPanel != null)
        {
            debugInfoPanel.SetInvisible();
        }

        SelfSpawnSingletonGO<S2DUI.FocusNavigationManager>.I.ResetFocusSituation(1f);
        NonSpawnSingletonGO<FocusPointer>.I.ShowPointer(0.5f);
    }

    public void ExplodeAndEndLevel(bool forcedByUser=false)
    {
        // The remaining count is cast to int, dropping any fraction, and stored in AppState for
        // the following scene.
        AppState.Instance.savedOrKilledCivilians = (int)civCounter.remainingCivilians;

        // A normal end hands analytics to ModulesManager with false. A user quit instead sends its
        // own gameEnded event with endType set to userQuit.
        if (!forcedByUser)
        {
            FindObjectOfType<ModulesManager>().SendAnaliticsOnGameEnd(false);
        }
        else
        {
            Dictionary<string, object> customParams = new System.Collections.Generic.Dictionary<string, object>();
            customParams.Add("endType", "userQuit");
            GameStats.SendCustomEvent("gameEnded", customParams);
        }

        NonSpawnSingletonGO<FocusPointer>.I.IsAvailable = false;
        SoftwareCursor.DisableCursorTillNextScene();

        quitOverlay.gameObject.SetActive(false);
        quitButton.Hide();
        flashLightStatus.SetActive(false);
        stressHeartIcon.gameObject.SetActive(false);
        zoomOutIcon.Hide(0f);
        helperTimer.gameObject.SetActive(false);
        explodePanel.gameObject.SetActive(true);
        eyeEffect.ExplosionShutEyes();

        FindObjectOfType<CountDownTimer>().StopTimer();
        // Hands the screen sleep timeout back to the system setting now that play has ended.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    void EnableZoomOutIcon()
    {
        zoomOutIcon.Show(0f);
    }

    void DisableZoomOutIcon()
    {
        zoomOutIcon.Hide(0.4f);
    }

    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {

    }

    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {

    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        // Ignores presses until the story is closed, while the camera moves, for other buttons,
        // and within 0.5 s of the last handled press; for example, a press handled at 10.0 s
        // blocks one at 10.3 s. The first matching state wins: zoomed in zooms out with sound, an
        // open dialog closes, and only MenuOptions opens the dialog. CancelAndZoomOut while zoomed
        // out with no dialog does nothing and leaves the timestamp as it was.
        if (!_startingStoryClosed) return;
        if (mainCam.InMovement) return;
        if (clicked != GameButton.CancelAndZoomOut && clicked != GameButton.MenuOptions) return;
        if (Time.unscaledTime - _lastBackButtonPressTime < 0.5f) return;

        if (_isZoomedIn)
        {
            ZoomOut(0f, true);
            _lastBackButtonPressTime = Time.unscaledTime;
        }
        else if (QuitDialogShown)
        {
            DisableQuitDialog();
            _lastBackButtonPressTime = Time.unscaledTime;
        }
        else if (!QuitDialogShown && clicked == GameButton.MenuOptions)
        {
            EnableQuitDialog();
            _lastBackButtonPressTime = Time.unscaledTime;
        }
    }
}
