/*
 * Plays a level's intro story. It picks a random venue for the chosen difficulty, stores it in
 * AppState, fills the venue and evacuation texts, sets up the civilian counter and starts the
 * venue's ambient sound. A coroutine then reveals the elements one by one at the configured
 * intervals, and SkipAnimations shows them all at once on a CancelAndZoomOut press or an outside
 * call. Either path ends by enabling the OK button and wiring it to CloseStartingStory. That
 * method fades everything out and, 1.1 s later, calls OverlayBehaviour.FinalizeStartingStory to
 * hand control to the game.
 */
using FenteTor.GameInput;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class StartingStory : MonoBehaviour, FenteTor.GameInput.IGameButtonsListener 
{
    public bool showInEditor; //track if editor start is enabled;

    public OverlayBehaviour overlay;
    public CivilianCasulties civCounter;
    public LabelTranslator venueDescription;
    public LabelTranslator evacStatus;

    public Animator drTiNTsMessageAnim;
    public AudioClip phoneVibration;
    public GameObject skipPanel;

    [Header("Elements to fade in")]
    public FaderUIImage background;
    [Header("Elements to fade in")]
    public FaderUIImage phoneImage;
    [Header("Elements to fade in")]
    public FaderUIImage messageCloud;
    public FaderUITMText mainVenueDescription;
    public FaderUITMText evacuationStatus;
    public FaderUITMText drTiNTsMessageFader;
    public FaderUITMText killedLabel;
    public FenteTor.UI.S2D_Button _okButton;

    [Header("Intervals")]
    public float[] intervals;

    [Header("Terms")]
    public LocalizedString _evacuationInProgressTerm;
    public LocalizedString _evacutaionImpossibleTerm;
    public LocalizedString[] _venueDescriptions;

    List<Venue> venues;

    private bool vibrationSoundWasPlayed;
    private bool _allElementsShown = false;

    // "Database" of playable venues in the game.
    public StartingStory(){
        // Each entry gives the name, difficulty, starting civilian range, whether evacuation is
        // allowed, evacuation rate, minimum end civilians and lose-image name. The name also forms
        // the description key and the ambience resource path.
        venues = new List<Venue>(new Venue[] {
            new Venue("SMALL_MALL",TimeDifficulty.Beginner,100,300,true,3,19,"foto_expl_buildings"),
            new Venue("SMALL_SHIP",TimeDifficulty.Beginner,20,50,false,0,0,"foto_expl_ship"),
            new Venue("NORMAL_HOSPITAL",TimeDifficulty.Beginner,300,500,true,3,43,"foto_expl_buildings"),
            new Venue("NORMAL_TRAIN",TimeDifficulty.Beginner,300,1000,false,0,0,"foto_expl_train-plane"),
            new Venue("SMALL_AIRPLANE",TimeDifficulty.Beginner,2,14,false,0,0,"foto_expl_train-plane"),

            new Venue("NORMAL_MALL",TimeDifficulty.Normal,1500,4000,true,11,157,"foto_expl_buildings"),
            new Venue("BIG_SHIP",TimeDifficulty.Normal,1000,2500,false,0,0,"foto_expl_ship"),
            new Venue("SMALL_STADIUM",TimeDifficulty.Normal,2800,6200,true,9,321,"foto_expl_buildings"),

            new Venue("BIG_STADIUM",TimeDifficulty.Expert,38000,100000,true,57,2159,"foto_expl_buildings"),
            new Venue("HUGE_SHIP",TimeDifficulty.Expert,3000,6300,false,0,0,"foto_expl_ship"),
        });
    }

    void Start()
    {
        // Gestures stay off for the whole story; FinalizeStartingStory turns them back on.
        SelfSpawnSingletonGO<FenteTor.UI.FocusNavigationManager>.I.GesturesDisabled = true;

        AppState.Instance.currentVenue = DrawVenue();
        venueDescription.ApplyCustomText(LocalizationManager.GetTranslation(AppState.Instance.currentVenue.VenueStartingDescriptionKey));
        if (AppState.Instance.currentVenue.EvacuationAllowed)
        {
            evacStatus.ApplyCustomText(_evacuationInProgressTerm);
        }
        else
        {
            evacStatus.ApplyCustomText(_evacutaionImpossibleTerm);
        }

        civCounter.CivilianSetup(AppState.Instance.currentVenue);
        // Disabled under the initialAnimation key; the same key is released when the reveal
        // finishes or is skipped.
        _okButton.Disable("initialAnimation");

        // The clip loads from Resources at VenueAmbience/ plus the venue name, so a renamed venue
        // needs an asset with the matching name.
        AudioClip venueAmbientMusic = (Resources.Load("VenueAmbience/"+AppState.Instance.currentVenue.VenueName, typeof(AudioClip)) as AudioClip);
        SoundManager.Instance.PlaySingle(venueAmbientMusic,true,0.2f);

        StartCoroutine(ShowTextsWithDelay());
    }
    IEnumerator ShowTextsWithDelay(){
        // Aligns the start with the nearest weak tick of the menu background, then waits one
        // interval before each reveal step.
        yield return new WaitForSeconds(MenuBackgroundTicks.Instance.TimeToNearestWeakTick());
        yield return new WaitForSeconds(intervals[0]);
        mainVenueDescription.FadeIn(2f,1f);
        yield return new WaitForSeconds(intervals[1]);
        SoundManager.Instance.PlayRandomizedSfx(phoneVibration,0.9f,1.2f, true, 0.5f);
        vibrationSoundWasPlayed=true;
        yield return new WaitForSeconds(intervals[2]);
        phoneImage.FadeIn(1f,1f);
        yield return new WaitForSeconds(intervals[3]);
        drTiNTsMessageAnim.SetTrigger("show");
        yield return new WaitForSeconds(intervals[4]);
        killedLabel.FadeIn(2f,1f);
        yield return new WaitForSeconds(intervals[5]);
        evacuationStatus.FadeIn(2f,1f);
        yield return new WaitForSeconds(intervals[6]);
        _okButton.Show(0.0f);

        // The virtual pointer is moved onto the OK button here, whereas SkipAnimations moves it
        // off screen.
        SelfSpawnSingletonGO<FenteTor.UI.VirtualPointer>.I.MoveTo(_okButton.transform.position);

        _okButton.E_ActionTriggered += CloseStartingStory;
        _okButton.ReEnable("initialAnimation");

        // Set in the same frame as the subscription above, with no yield in between, so
        // SkipAnimations' guard keeps the handler from being added twice.
        _allElementsShown = true;

        SelfSpawnSingletonGO<FenteTor.UI.FocusNavigationManager>.I.ResetFocusSituation(-1f);
        SoftwareCursor.ReEnableCursor("startingNewGame");
    }

    public void SkipAnimations() {
        if (_allElementsShown)
            return;

        StopAllCoroutines();
        mainVenueDescription.FadeIn(2f,1f);
        phoneImage.FadeIn(1f,1f);
        drTiNTsMessageAnim.SetTrigger("show");
        // The vibration plays only if the coroutine had not reached it yet, so skipping never
        // plays it twice.
        if (!vibrationSoundWasPlayed){
            SoundManager.Instance.PlayRandomizedSfx(phoneVibration,0.9f,1.2f, true,0.5f);
        }
        evacuationStatus.FadeIn(2f,1f);
        killedLabel.FadeIn(2f,1f);
        _okButton.Show(0.0f);

        SelfSpawnSingletonGO<FenteTor.UI.VirtualPointer>.I.MoveOffScreen();

        _okButton.E_ActionTriggered += CloseStartingStory;
        _okButton.ReEnable("initialAnimation");

        _allElementsShown = true;

        SelfSpawnSingletonGO<FenteTor.UI.FocusNavigationManager>.I.ResetFocusSituation(-1f);
        SoftwareCursor.ReEnableCursor("startingNewGame");
    }


    void CloseStartingStory(FenteTor.UI.S2D_Clickable clicked)
    {
        StopAllCoroutines();
        background.FadeOut(2f,0f);
        mainVenueDescription.FadeOut(1f, 0f);
        phoneImage.FadeOut(0.5f,0f);
        drTiNTsMessageFader.FadeOut(1,0);
        messageCloud.FadeOut(1.2f,0);
        evacuationStatus.FadeOut(1,0);
        killedLabel.FadeOut(1,0);
        _okButton.Hide(0.5f);
        _okButton.Disable("startingStoryClosed");

        skipPanel.gameObject.SetActive(false);

        // Disables this object's game-button triggerer under its own key, so later back presses no
        // longer reach the skip logic.
        GetComponent<S2D_GameButtonTriggerer>().Disable("startingStoryClosed");

        // Waits 1.1 s for the fades to run before the overlay takes over.
        Invoke("ClosingAnimationEnd", 1.1f);
    }

    void ClosingAnimationEnd()
    {
        overlay.FinalizeStartingStory();
    }

    // Private method to draw the venue for the game according to chosen difficulty.
    Venue DrawVenue(){
        // Random.Range with ints excludes the upper bound, so the five Beginner venues give
        // indexes 0 to 4. If no venue matches, the error is logged only in debug builds, and
        // indexing the empty list throws.
        List<Venue> withProperDifficulty = venues.FindAll(x=>x.VenueDifficulty==AppState.Instance.currentTimeDifficulty);

        if (withProperDifficulty.Count == 0 && Debug.isDebugBuild)
        {
            Debug.LogError("No venues at this difficulty found!");
        }

        return withProperDifficulty[Random.Range(0,withProperDifficulty.Count)];
    }

    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {

    }

    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {

    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        // Only CancelAndZoomOut skips, and only before every element is shown.
        if (clicked != GameButton.CancelAndZoomOut || _allElementsShown)
            return;
            
        SkipAnimations();
    }
}
