/*
 * Sets the flashlight button's icon, highlight sprite and label to match the navigation mode and
 * platform. Touch mode shows the touch sprites with no label. Any other mode picks Switch, PS4,
 * keyboard on standalone, or else Xbox art, with left or right bumper text chosen by
 * _isLeftBumper. Start subscribes AdjustIcon to the mode-change event and applies the current
 * mode. OnDestroy unsubscribes. FlashlightStatusButton also calls AdjustIcon directly when it
 * appears.
 */
using FenteTor.GameInput;
using FenteTor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlashlightStressIconsAdjuster : MonoBehaviour
{
    [SerializeField] Image _iconRenderer = default;
    [SerializeField] Image _highLightRenderer = default;
    [SerializeField] TextMeshProUGUI _buttonLabel = default;
    [Space(20)]
    [SerializeField] bool _isLeftBumper = default;
    [SerializeField] Sprite _touchModeSprite = default;
    [SerializeField] Sprite _touchModeOutlineSprite = default;
    [SerializeField] Sprite _ps4Sprite = default;
    [SerializeField] Sprite _xboxSprite = default;
    [SerializeField] Sprite _switchSprite = default;

    private void Start()
    {
        SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += AdjustIcon;
        AdjustIcon(SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode);
    }

    public void AdjustIcon(NavigationMode currentMode)
    {
        if (currentMode != NavigationMode.TouchBased) //doesnt differentiate between Keyboard, Mouse, or combined right now
        {
            // Platform checks come before the keyboard check, so Switch and PS4 always get their
            // pad art; the keyboard is checked only for player one on standalone.
            if (Platform.Current == PlatformType.Nintendo)
            {
                _iconRenderer.sprite = _switchSprite;
                _highLightRenderer.sprite = _switchSprite;
                _buttonLabel.text = _isLeftBumper ? "L" : "R";
            }
            else if (Platform.Current == PlatformType.PS4)
            {
                _iconRenderer.sprite = _ps4Sprite;
                _highLightRenderer.sprite = _ps4Sprite;
                _buttonLabel.text = _isLeftBumper ? "L1" : "R1";
            }
            else if (Platform.IsStandalone &&
                    PlayersManager.I.GetPlayer(PlayerNo.One).IsUsingKeyboard)
            {
                // Keyboard mode reuses the touch outline sprite for both images and shows Q or E.
                _iconRenderer.sprite = _touchModeOutlineSprite;
                _highLightRenderer.sprite = _touchModeOutlineSprite;
                _buttonLabel.text = _isLeftBumper ? "Q" : "E";
            }
            else
            {
                // Every other case, including standalone with a pad, falls through to the Xbox
                // sprite and LB or RB.
                _iconRenderer.sprite = _xboxSprite;
                _highLightRenderer.sprite = _xboxSprite;
                _buttonLabel.text = _isLeftBumper ? "LB" : "RB";
            }
        }
        else
        {
            _iconRenderer.sprite = _touchModeSprite;
            // In touch mode the highlight takes the outline sprite while the icon keeps the filled
            // one.
            _highLightRenderer.sprite = _touchModeOutlineSprite;
            _buttonLabel.text = string.Empty;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing is skipped when the singleton instance is null.
        if (SelfSpawnSingletonGO<MenuNavigation>.I != null)
        {
            SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged -= AdjustIcon;
        }
    }
}
