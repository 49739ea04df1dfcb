/*
 * Runs the manual's side controls. It switches between pointer or touch buttons and console button
 * prompts according to the navigation mode, and picks prompt sprites for the platform or for
 * player 1's device. It dims the previous and next buttons when the history does not allow them,
 * and handles the font-size and history game buttons. OnEnable subscribes to navigation mode
 * changes once, then applies the current mode, the sprites and the history availability. Button
 * presses go to ManualThemes or to the ExpertManualScene, which is looked up on first use.
 */
using FenteTor.UI;
using UnityEngine;
using UnityEngine.UI; //Image
using FenteTor.GameInput; //Game input
using FenteTor.Audio; //SFX

public class ManualSideButtons : MonoBehaviour, IGameButtonsListener
{
    /// <summary>
    /// Shown in cursor and touch navigation; _sideButtonsConsole is shown in every other mode.
    /// </summary>
    [SerializeField] private GameObject _sideButtons;
    [SerializeField] private GameObject _sideButtonsConsole;
    [SerializeField] private RectTransform _contentTitle;
    [SerializeField] private AudioClip _triggerSound;
    
    [Space(10f)]
   
    [SerializeField] private Image _fontSizeDownConsoleButton;
    [SerializeField] private Image _fontSizeUpConsoleButton;

    [SerializeField] private Image _previousIcon;
    [SerializeField] private Image _previousConsoleButton;
    [SerializeField] private Image _nextConsoleButton;
    [SerializeField] private Image _nextIcon;


    [Header("Sprites")]
    [SerializeField] private Sprite[] _keyboardSprites;
    [SerializeField] private Sprite[] _nintendoSprites;
    [SerializeField] private Sprite[] _xboxSprites;
    [SerializeField] private Sprite[] _playstationSprites;

    /// <summary>
    /// Keeps a re-enabled object from adding the navigation handler a second time.
    /// </summary>
    private bool _isSubscribed;

    private ExpertManualScene _sceneController;

    void OnEnable()
    {
        if (!_isSubscribed)
        {
            SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;
            _isSubscribed = true;
        }


        // Applies the current mode right away, since the event only reports later changes.
        OnNavigationModeChanged(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode);

        

        if (Platform.IsStandalone)
        {
            // On standalone the prompts follow player 1's input: keyboard when there is no player,
            // when player 1 uses the keyboard, or when player 1 uses neither.
            var player1 = PlayersManager.I.GetPlayer(PlayerNo.One);

            if (player1 == null)
            {
                ApplySprites(_keyboardSprites);
            }
            else if (player1.IsUsingKeyboard)
            {
                ApplySprites(_keyboardSprites);
            }
            else if (player1.IsUsingGamePad)
            {
                string deviceName = player1.GamePadDevice.Name;
                // The device name is checked case-sensitively for these substrings, and any other
                // gamepad gets the Xbox sprites.
                if (deviceName.Contains("Play") || deviceName.Contains("play") || deviceName.Contains("Dualshock"))
                {
                    ApplySprites(_playstationSprites);
                }
                else
                {
                    ApplySprites(_xboxSprites);
                }
            }
            else
            {
                ApplySprites(_keyboardSprites);
            }
        }
        else if (Platform.Current == PlatformType.Nintendo)
        {
            ApplySprites(_nintendoSprites);
        }
        else if (Platform.Current == PlatformType.PS4)
        {
            ApplySprites(_playstationSprites);
        }
        else
        {
            ApplySprites(_xboxSprites);
        }

        // Availability is read here only on enable; the public setters below let other code
        // refresh it after each move.
        SetPreviousAvailable(NonSpawnSingletonGO<ManualNavigationHistory>.I.IsPreviousAvailable);
        SetNextAvailable(NonSpawnSingletonGO<ManualNavigationHistory>.I.IsNextAvailable);
    }

    public void SetPreviousAvailable(bool isAvailable)
    {
        // Keeps the icon's RGB and only changes the alpha to 1 or 0.4, then gives the console
        // button the same colour so both always match.
        Color buttonColor = _previousIcon.color;
        if (isAvailable)
        {
            buttonColor.a = 1f;
        }
        else
        {
            buttonColor.a = 0.4f;
        }

        _previousConsoleButton.color = buttonColor;
        _previousIcon.color = buttonColor;
    }

    public void SetNextAvailable(bool isAvailable)
    {
        Color buttonColor = _nextIcon.color;
        if (isAvailable)
        {
            buttonColor.a = 1f;
        }
        else
        {
            buttonColor.a = 0.4f;
        }

        _nextConsoleButton.color = buttonColor;
        _nextIcon.color = buttonColor;
    }

    void ApplySprites(Sprite[] toApply)
    {
        _fontSizeDownConsoleButton.sprite = toApply[0];
        _fontSizeUpConsoleButton.sprite = toApply[1];

        _previousConsoleButton.sprite = toApply[2];
        _nextConsoleButton.sprite = toApply[3];
    }

    void OnNavigationModeChanged(NavigationMode currentmode)
    {
        if (currentmode == NavigationMode.CursorBased || currentmode == NavigationMode.TouchBased)
        {
            if (_sideButtons != null)
            {
                _sideButtons.SetActive(true);
            }
            if (_sideButtonsConsole != null)
            {
                _sideButtonsConsole.SetActive(false);
            }
            if (_contentTitle != null)
            {
                // Console mode uses -950 instead of -760, which moves the title's right edge
                // further in to leave room for the console prompts.
                _contentTitle.offsetMax = new Vector2(-760f, -62.5f);
            }
        }
        else
        {
            if (_sideButtons != null)
            {
                _sideButtons.SetActive(false);
            }
            if (_sideButtonsConsole != null)
            {
                _sideButtonsConsole.SetActive(true);
            }
            if (_contentTitle != null)
            {
                _contentTitle.offsetMax = new Vector2(-950f, -62.5f);
            }
        }
    }

    public void OnGameButtonDown(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
        // Game buttons do nothing while this object is inactive in the hierarchy.
        if (!gameObject.activeInHierarchy) return;

        if (clicked == GameButton.FontSizeDown)
        {            
            NonSpawnSingletonGO<ManualThemes>.I.FontSizeDown();

            if (_triggerSound != null)
            {
                SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
            }
        }
        else if(clicked == GameButton.FontSizeUp)
        {
            NonSpawnSingletonGO<ManualThemes>.I.FontSizeUp();

            if (_triggerSound != null)
            {
                SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
            }
        }
        else if(clicked == GameButton.PreviousInHistory)
        {
            // Checked first, so at the start of the history there is no scene call and no sound.
            if (!NonSpawnSingletonGO<ManualNavigationHistory>.I.IsPreviousAvailable) return;

            if (_sceneController == null)
            {
                // Looked up with FindObjectOfType only when not yet cached, then reused by both
                // history buttons.
                _sceneController = FindObjectOfType<ExpertManualScene>();
            }
            _sceneController.PreviousInHistory(null);

            if (_triggerSound != null)
            {
                SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
            }
        }
        else if (clicked == GameButton.NextInHistory)
        {
            // Checked first, so at the newest entry there is no scene call and no sound.
            if (!NonSpawnSingletonGO<ManualNavigationHistory>.I.IsNextAvailable) return;

            if(_sceneController == null)
            {
                _sceneController = FindObjectOfType<ExpertManualScene>();
            }
            _sceneController.NextInHistory(null);

            if(_triggerSound != null)
            {
                SFX.Player.PlayRandomizedSFX(_triggerSound, transform, 1f);
            }
        }
    }

    /// <summary>
    /// Holding or releasing a button has no effect; only presses act.
    /// </summary>
    public void OnGameButtonHeld(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
    }

    public void OnGameButtonUp(GameButton clicked, S2D_GameButtonTriggerer triggerer)
    {
    }

    
}
