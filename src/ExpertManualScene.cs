/*
 * Runs the expert manual. It first shows a timed opening story that any click, touch or controller
 * button can skip. It then opens either the manual-version choice, when none is saved, or the
 * table of contents. Content buttons map to entry ids; OpenContent hides every entry, shows the
 * matching one and records it in a shared navigation history that the previous and next buttons
 * replay without re-recording. The chosen manual version and the number of module pages opened
 * persist through PersistentData. While the game is locked, that count decides whether leaving the
 * manual first shows the full-game offer.
 */
using FenteTor.GameInput;
using FenteTor.UI;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExpertManualScene : SceneManagerBase 
{
    #region Editor settings

    [Header("Refrences")]

    [SerializeField]
    private GameObject _versionChoiceMainContainter = null;

    [SerializeField]
    private GameObject _tableOfContentsMainContainer = null;
    [SerializeField]
    private GameObject _manualContentMainContainer = null;

    [Space(10)]
    [SerializeField]
    private S2D_Button _introButton = null;
    [SerializeField]
    private S2D_Button _modusOperandiButton = null;
    [SerializeField]
    private S2D_Button _fundamentalsButton = null;
    [SerializeField]
    private S2D_Button _appendix1Button = null;
    [SerializeField]
    private S2D_Button _appendix2Button = null;
    [SerializeField]
    private S2D_Button _appendix3Button = null;
    [SerializeField]
    private S2D_Button _backToContentsButton = null;

    [SerializeField]
    private S2D_Button _previousInHistoryButton = null;
    [SerializeField]
    private S2D_Button _nextInHistoryButton = null;
    [SerializeField]
    private ManualSideButtons _sideButtons = null;

    [SerializeField]
    private RectMask2D _scrolledContentMask = null;
    [SerializeField]
    private S2D_ContentScroll _scroller = null;

    [SerializeField]
    private Transform _entriesParent = null;

    [SerializeField]
    private GameObject _startingStory = null;
    [SerializeField]
    private S2D_SHB_FadeInOut _startingStoryFader = null;

    [SerializeField]
    private S2D_Button _versionChoiceButton = null;
    [SerializeField]
    private S2D_Button _singleInputVersionButton = null;
    [SerializeField]
    private S2D_Button _multitouchVersionButton = null;
    [SerializeField]
    private TextMeshProUGUI _currentManualVersionLabel = null;

    [Header("Config")]
    [SerializeField]
    private ManualModuleDefinition[] _moduleDefinitions = null;

    [SerializeField]
    private AudioClip _triggerSound = null;

    [SerializeField]
    private bool _showStartingStoryInEditor = false;
    [SerializeField]
    private float _startingStoryDuration = 8.0f;
    [SerializeField]
    private AudioClip _startingStorySound = null;

    [SerializeField]
    I2.Loc.LocalizedString _singleInputTerm = null;
    [SerializeField]
    I2.Loc.LocalizedString _mutlittouchInputTerm = null;

    #endregion

    #region Set in runtime for debug

    [Space(20)]
    [SerializeField, ReadOnly]
    private ManualModuleButton[] _moduleButtons = null;

    [SerializeField, ReadOnly]
    private ManualEntry[] _entries = null;

    #endregion

    #region Private fields

    /// <summary>
    /// True while an entry page is open. It decides whether back input closes the page or leaves
    /// the scene.
    /// </summary>
    private bool _isContentShown = false;

    /// <summary>
    /// True only between OpenStartingStory and CloseStartingStory. While it is set, game-button
    /// input is ignored.
    /// </summary>
    private bool _isStartingStoryShown = false;

    /// <summary>
    /// Running total of module pages opened, kept under "manualModulesOpened". LoadBackScene
    /// compares it with the count saved at the last full-game offer.
    /// </summary>
    private int _modulesOpenedCount = 0;

    /// <summary>
    /// Time of the last back action, used to require 1.2 s between leaving a page and leaving the
    /// scene.
    /// </summary>
    private float _lastBackButtonTime = 0;

    #endregion

    #region Monobehaviour

    protected override void Start()
    {
        _moduleButtons = FindObjectsOfType<ManualModuleButton>();
        // FindObjectsOfType returns objects in no hierarchy order, so the buttons are sorted by
        // sibling index before being paired by position with _moduleDefinitions.
        _moduleButtons = _moduleButtons.OrderBy(mb => mb.transform.GetSiblingIndex()).ToArray();

        _entries = _entriesParent.GetComponentsInChildren<ManualEntry>(true);

        for (int i = 0; i < _moduleButtons.Length; i++)
        {
            _moduleButtons[i].SetUpModuleButton(_moduleDefinitions[i]);
            _moduleButtons[i].E_ActionTriggered += OnContentButtonClicked;
        }

        _introButton.E_ActionTriggered += OnContentButtonClicked;
        _modusOperandiButton.E_ActionTriggered += OnContentButtonClicked;
        _fundamentalsButton.E_ActionTriggered += OnContentButtonClicked;
        _appendix1Button.E_ActionTriggered += OnContentButtonClicked;
        _appendix2Button.E_ActionTriggered += OnContentButtonClicked;
        _appendix3Button.E_ActionTriggered += OnContentButtonClicked;
        _backToContentsButton.E_ActionTriggered += OnBackToContentsClicked;
        _previousInHistoryButton.E_ActionTriggered += PreviousInHistory;
        _nextInHistoryButton.E_ActionTriggered += NextInHistory;

        _versionChoiceButton.E_ActionTriggered += OpenVersionChoice;
        _singleInputVersionButton.E_ActionTriggered += OnVersionButtonClicked;
        _multitouchVersionButton.E_ActionTriggered += OnVersionButtonClicked;

        // The history side buttons are synced before any content is opened.
        CheckHistoryAvailable();

        // All three menu containers start hidden. One of them is shown later by
        // CoR_OpenMenuDelayed once the story closes.
        _tableOfContentsMainContainer.SetActive(false);

        _versionChoiceMainContainter.SetActive(false);

        _manualContentMainContainer.SetActive(false);

        _currentManualVersionLabel.text = (CurrentManualVersion == ManualVersion.MultiTouch) ? _mutlittouchInputTerm : _singleInputTerm;

        _scrolledContentMask.enabled = true;
        _scroller.Disable("notShown");

        SoftwareCursor.ReEnableCursor("startingNewGame");

        _modulesOpenedCount = PersistentData.GetInt("manualModulesOpened", 0);

        // Clears the static cache so the next read of CurrentManualVersion reloads the saved value
        // from PersistentData.
        _manualVersion = -1;

        // Builds outside the editor always show the story. In the editor, the
        // _showStartingStoryInEditor flag picks between showing it and closing it at once, which
        // still opens the right menu after 0.5 s.
        if (Platform.IsEditor)
        {
            if (_showStartingStoryInEditor)
            {
                OpenStartingStory();
            }
            else
            {
                CloseStartingStory();
            }
        }
        else
        {
            OpenStartingStory();
        }        

        MenuBackgroundTicks menuTicks = FindObjectOfType<MenuBackgroundTicks>();
        if (menuTicks != null)
        {
            menuTicks.FadeOutTicks(3.0f);
        }

        base.Start();
    }

    #endregion

    #region Privtae helpers    
    
    /// <summary>
    /// Any sender other than the multitouch button selects single input. The setter persists the
    /// choice, and the table of contents opens 0.5 s after the choice panel hides.
    /// </summary>
    private void OnVersionButtonClicked(S2D_Clickable clicked)
    {
        if (clicked == _multitouchVersionButton)
        {
            CurrentManualVersion = ManualVersion.MultiTouch;
        }
        else
        {
            CurrentManualVersion = ManualVersion.SingleInput;
        }
        _currentManualVersionLabel.text = (CurrentManualVersion == ManualVersion.MultiTouch) ? _mutlittouchInputTerm : _singleInputTerm;

        _versionChoiceMainContainter.gameObject.SetActive(false);

        StartCoroutine(CoR_OpenMenuDelayed(0.5f, _tableOfContentsMainContainer));
    }

    /// <summary>
    /// Fully unlocked games always leave normally. Otherwise the full-game offer appears once the
    /// module count is at least 20 above the count stored at the last offer; that stored value
    /// starts at -1. For example, with nothing stored, count 19 gives -1 &gt;= -1 and the offer is
    /// shown, while count 18 is not enough. After an offer at 19 is saved, the next one comes at
    /// 39.
    /// </summary>
    protected override void LoadBackScene(S2D_Clickable clickable)
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            base.LoadBackScene(clickable);
        }
        else
        {
            int manualModulesOpenedAtLastAsk = PersistentData.GetInt("manualModulesOpenedLastAsk", -1);
            if (_modulesOpenedCount - 20 >= manualModulesOpenedAtLastAsk)
            {
                GameStats.SendCustomEvent("fullGameProposedToExpert");

                PersistentData.SetInt("manualModulesOpenedLastAsk", _modulesOpenedCount);
                AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
                AppState.Instance.reviewJustAskedFor = false;
                LevelManager.Instance.LoadLevel("01i_AboutFull");
            }
            else
            {
                base.LoadBackScene(clickable);
            }
        }
    }

    private void OpenStartingStory()
    {
        _isStartingStoryShown = true;

        SoundManager.Instance.PlaySingle(_startingStorySound, true);

        _startingStory.SetActive(true);
        _startingStoryFader.Show(0.5f, false, 0.5f);

        StartCoroutine(CoR_StartingStory());
    }

    /// <summary>
    /// Pointer input stays disabled for the whole story. CoR_OpenMenuDelayed turns it back on when
    /// a menu opens, even if the story ends another way.
    /// </summary>
    private IEnumerator CoR_StartingStory()
    {
        SelfSpawnSingletonGO<VirtualPointer>.I.IsInputDisabled = true;

        float time = 0;
        while (time < _startingStoryDuration)
        {
            // Unscaled delta time is used, so the story's length does not depend on
            // Time.timeScale.
            time += Time.unscaledDeltaTime;

            // Input is polled after the yield, so the frame that started the story is never read
            // as a skip.
            yield return null;

            if (Platform.IsStandalone)
            {
                if (Input.GetMouseButtonUp(0) || Input.anyKeyDown)
                {
                    // Adding a full duration pushes time past the limit. For example, a click at
                    // 2.5 s makes time 10.5 against a limit of 8, and the loop ends before the
                    // next frame.
                    time += _startingStoryDuration;
                    if (_triggerSound != null)
                    {
                        FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform);
                    }
                    continue;
                }
            }
            
            // Touch phases are checked only on touch-only platforms and on the Nintendo platform.
            if (Platform.IsTouchOnly || Platform.Current == PlatformType.Nintendo)
            {
                for (int fingerId = 0; fingerId < Input.touchCount; fingerId++)
                {
                    if (Input.GetTouch(fingerId).phase == TouchPhase.Ended)
                    {
                        time += _startingStoryDuration;
                        if (_triggerSound != null)
                        {
                            FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform);
                        }
                        break;
                    }

                }
            }            

            // Every player's controller is checked, so any connected player can skip.
            foreach (FenteTor.GameInput.Player player in PlayersManager.I.GetAllPlayers())
            {
                if (player.Controller.AnyButtonDown())
                {
                    time += _startingStoryDuration;
                    if (_triggerSound != null)
                    {
                        FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform);
                    }
                    break;
                }
            }

            if (time >= _startingStoryDuration)
            {
                break;
            }
        }

        // A fixed 0.5 s pause follows the story's end, whether it timed out or was skipped.
        yield return new WaitForSecondsRealtime(0.5f);

        // The guard skips CloseStartingStory when the story is already closed.
        if (_isStartingStoryShown)
        {
            CloseStartingStory();
        }
    }

    private void CloseStartingStory()
    {
        _isStartingStoryShown = false;

        _startingStoryFader.Hide(true, 0f, false, 0.3f);

        if (Debug.isDebugBuild)
        {
            Debug.Log("Current Manual Version = " + CurrentManualVersion);
        }

        // With no saved manual version, the version choice opens first; otherwise the table of
        // contents opens directly.
        if (CurrentManualVersion == ManualVersion.Undefined)
        {
            StartCoroutine(CoR_OpenMenuDelayed(0.5f, _versionChoiceMainContainter));
        }
        else
        {
            StartCoroutine(CoR_OpenMenuDelayed(0.5f, _tableOfContentsMainContainer));
        }        
    }

    /// <summary>
    /// Waits in real time, then shows the given menu, re-enables pointer input and resets focus, so
    /// the new menu's buttons can be focused.
    /// </summary>
    private IEnumerator CoR_OpenMenuDelayed(float delay, GameObject menuToOpen)
    {
        yield return new WaitForSecondsRealtime(delay);

        menuToOpen.SetActive(true);

        SelfSpawnSingletonGO<VirtualPointer>.I.IsInputDisabled = false;

        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(0.2f, true);
    }

    private void OpenVersionChoice(S2D_Clickable clicked)
    {
        _tableOfContentsMainContainer.SetActive(false);

        _versionChoiceMainContainter.SetActive(true);

        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(0.2f, true);
    }

    #endregion

    #region Clickable events

    /// <summary>
    /// Replays the previous entry with addToHistory false, so moving through the history does not
    /// add new entries to it.
    /// </summary>
    public void PreviousInHistory(S2D_Clickable clicked)
    {
        if (!NonSpawnSingletonGO<ManualNavigationHistory>.I.IsPreviousAvailable)
        {
            return;
        }

        OpenContent(NonSpawnSingletonGO<ManualNavigationHistory>.I.GetPreviousEntryIndex(), addToHistory:false);
    }

    public void NextInHistory (S2D_Clickable clicked)
    {
        if (!NonSpawnSingletonGO<ManualNavigationHistory>.I.IsNextAvailable)
        {
            return;
        }

        OpenContent(NonSpawnSingletonGO<ManualNavigationHistory>.I.GetNextEntryIndex(), addToHistory:false);
    }

    private void OnBackToContentsClicked(S2D_Clickable clicked)
    {
        // This method is also called with null from back input. The guard makes it a no-op when no
        // page is open.
        if (!_isContentShown)
        {
            return;
        }

        foreach (ManualEntry entry in _entries)
        {
            if (entry != null)
            {
                entry.Hide();
            }
        }

        _manualContentMainContainer.SetActive(false);
        _tableOfContentsMainContainer.SetActive(true);

        _isContentShown = false;

        _scroller.Disable("notShown");


        // Re-enables the gestures that OpenContent disabled while a page was shown.
        SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = false;
        SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(-1, false);
    }

    /// <summary>
    /// Buttons are matched by reference. The six fixed buttons map to fixed entry ids, and any
    /// other ManualModuleButton supplies its own ContentId; other senders do nothing.
    /// </summary>
    private void OnContentButtonClicked(S2D_Clickable clicked)
    {
        if (clicked == _introButton)
        {
            OpenContent("I01");
            return;
        }

        if (clicked == _modusOperandiButton)
        {
            OpenContent("I02");
            return;
        }

        if (clicked == _fundamentalsButton)
        {
            OpenContent("I03");
            return;
        }

        if (clicked == _appendix1Button)
        {
            OpenContent("X01");
            return;
        }

        if (clicked == _appendix2Button)
        {
            OpenContent("X02");
            return;
        }

        if (clicked == _appendix3Button)
        {
            OpenContent("X03");
            return;
        }

        if (clicked is ManualModuleButton)
        {
            ManualModuleButton moduleButton = (ManualModuleButton)clicked;
            OpenContent(moduleButton.ContentId);
            return;
        }
    }

    #endregion

    #region Privtae helpers

    /// <summary>
    /// Every id containing "M" counts as a module page. The count is saved even on revisits and
    /// history steps. All entries are hidden before the match is shown, so at most one entry is
    /// visible. An unknown id logs an error and leaves the content container open with no entry
    /// shown.
    /// </summary>
    private void OpenContent(string entryId, bool addToHistory = true)
    {
        SelfSpawnSingletonGO<FocusNavigationManager>.I.GesturesDisabled = true;
        
        if (entryId.Contains("M"))
        {
            _modulesOpenedCount++;
            PersistentData.SetInt("manualModulesOpened", _modulesOpenedCount);
        }

        foreach (ManualEntry entry in _entries)
        {
            if (entry != null)
            {
                entry.Hide();
            }
        }

        _tableOfContentsMainContainer.SetActive(false);
        _manualContentMainContainer.SetActive(true);

        _isContentShown = true;

        _scroller.ReEnable("notShown");

        ManualEntry entryToOpen = _entries.FirstOrDefault(e => e.EntryId == entryId);
        if (entryToOpen != null)
        {
            entryToOpen.Show();
        }
        else
        {
            Debug.LogError("No entry by this index: " + entryId);
        }

        if (addToHistory)
        {
            NonSpawnSingletonGO<ManualNavigationHistory>.I.AddEntryToHistory(entryId);
        }

        // Runs after the history update so the previous and next buttons reflect the new position.
        CheckHistoryAvailable();
    }

    private void CheckHistoryAvailable()
    {
        _sideButtons.SetPreviousAvailable(NonSpawnSingletonGO<ManualNavigationHistory>.I.IsPreviousAvailable);
        if (NonSpawnSingletonGO<ManualNavigationHistory>.I.IsPreviousAvailable)
        {
            _previousInHistoryButton.ReEnable("na");
        }
        else
        {
            _previousInHistoryButton.Disable("na");
        }        

        _sideButtons.SetNextAvailable(NonSpawnSingletonGO<ManualNavigationHistory>.I.IsNextAvailable);
        if (NonSpawnSingletonGO<ManualNavigationHistory>.I.IsNextAvailable)
        {
            _nextInHistoryButton.ReEnable("na");
        }
        else
        {
            _nextInHistoryButton.Disable("na");
        }        
    }

    #endregion    

    #region Input

    /// <summary>
    /// Back and menu buttons first close an open page; pressed again, they leave the scene. For
    /// example, if a page closes at 10.0 s, a second press at 10.8 s (0.8 s elapsed) is ignored,
    /// while one at 11.3 s (1.3 s elapsed) leaves.
    /// </summary>
    public override void OnGameButtonDown(GameButton clicked, FenteTor.GameInput.S2D_GameButtonTriggerer triggerer)
    {
        if (_isStartingStoryShown)
        {
            return;
        }

        if (clicked == GameButton.CancelAndZoomOut || clicked == GameButton.MenuOptions)
        {
            if (_isContentShown)
            {
                OnBackToContentsClicked(null);

                //Prevent exit on double fast back input
                _lastBackButtonTime = Time.time;

                if (_triggerSound != null)
                {
                    FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform);
                }
            }
            else
            {
                if (Time.time - _lastBackButtonTime > 1.2f)
                {
                    if (_triggerSound != null)
                    {
                        FenteTor.Audio.SFX.Player.PlayRandomizedSFX(_triggerSound, transform);
                    }

                    _lastBackButtonTime = Time.time;

                    LoadBackScene(null);
                }
            }
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Static cache of the saved version: -1 means unset, 0 single input, 1 multitouch. Reads
    /// reload it from PersistentData only while it holds -1.
    /// </summary>
    private static int _manualVersion = -1;

    public static ManualVersion CurrentManualVersion
    {
        get 
        {
            if (_manualVersion == -1)
            {
                _manualVersion = PersistentData.GetInt("manualVersion", -1);
            }

            if (_manualVersion == -1)
            {
                return ManualVersion.Undefined;
            }
            else if (_manualVersion == 1)
            {
                return ManualVersion.MultiTouch;
            }
            else
            {
                // Any stored value other than -1 or 1 reads as SingleInput.
                return ManualVersion.SingleInput;
            }
        }
        set
        {
            if (value == ManualVersion.Undefined)
            {
                _manualVersion = -1;
            }
            else if (value == ManualVersion.SingleInput)
            {
                _manualVersion = 0;
            }
            else if (value == ManualVersion.MultiTouch)
            {
                _manualVersion = 1;
            }

            // Every assignment is written through to PersistentData, Undefined included as -1.
            PersistentData.SetInt("manualVersion", _manualVersion);
        }
    }

    #endregion
}

/// <summary>
/// Serializable per-module configuration; ExpertManualScene passes the element at a button's sorted
/// index to that button's SetUpModuleButton.
/// </summary>
[System.Serializable]
public class ManualModuleDefinition
{
    public I2.Loc.LocalizedString _moduleNameTerm;

    [SerializeField]
    private Sprite _moduleImage = null;
    public Sprite ModuleImage
    {
        get
        {
            return _moduleImage;
        }
    }

    [SerializeField]
    private string _contentID = null;
    public string ContentID
    {
        get
        {
            return _contentID;
        }
    }
}
