/*
 * Maps game buttons to sprites from a list of per-platform icon sets stored in a ScriptableObject
 * asset. ButtonIcon first picks a set, either the one for an explicitly requested platform or one
 * chosen from the running platform and the players' input devices, then returns the sprite for the
 * button. PlatformButtonIconSet is the serialized record that holds each set's sprites behind
 * read-only properties.
 */
using System.Collections.Generic;
using System.Linq;
using FenteTor.GameInput;
using UnityEngine;

[CreateAssetMenu(fileName = "ButtonIcons", menuName = "ThemBombs/ButtonIcons", order = 200)]
public class ButtonIcons : SingletonScriptableObject<ButtonIcons>
{
    [SerializeField]
    private List<PlatformButtonIconSet> _iconSets;

    /// <summary>
    /// Five buttons have their own sprite and any other button gets the activate icon. If
    /// GetProperSet finds no set of the wanted type it returns null, and reading a sprite from it
    /// then throws.
    /// </summary>
    public Sprite ButtonIcon(GameButton gameButton, ButtonPlatformType platform = ButtonPlatformType.Undefined)
    {
        PlatformButtonIconSet iconSet = GetProperSet(platform);

        if (gameButton == GameButton.Activate)
        {
            return iconSet.ActivateIcon;
        }

        if (gameButton == GameButton.CancelAndZoomOut)
        {
            return iconSet.CancelIcon;
        }

        // ReduceStress maps to the throw sprite and FixFlashlight to the serve sprite.
        if (gameButton == GameButton.ReduceStress)
        {
            return iconSet.ThrowIcon;
        }

        if (gameButton == GameButton.FixFlashlight)
        {
            return iconSet.ServeIcon;
        }

        if (gameButton == GameButton.Movement)
        {
            return iconSet.MovmentIcon;
        }

        return iconSet.ActivateIcon;
    }

    /// <summary>
    /// An explicit platform wins. Otherwise, on standalone builds, controller icons are used if
    /// every player has a gamepad or player one uses one, and keyboard icons if not. PS4 and
    /// Nintendo get their own sets, and any other platform gets the Xbox/PC controller set.
    /// FirstOrDefault returns the first set of a matching type, so later duplicates are ignored,
    /// and it returns null when nothing matches.
    /// </summary>
    private PlatformButtonIconSet GetProperSet(ButtonPlatformType platform)
    {
        if (platform != ButtonPlatformType.Undefined)
        {
            return _iconSets.FirstOrDefault(s => s.PlatformType == platform);
        }

        if (Platform.IsStandalone)
        {
            if (DevicesManager.I.AllPlayersHaveGamePads())
            {
                return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.XBox_PC_Controller);
            }

            // When not every player has a gamepad, player one alone decides between controller and
            // keyboard icons.
            Player p1 = PlayersManager.I.GetPlayer(PlayerNo.One);
            if (p1.IsUsingGamePad)
            {
                return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.XBox_PC_Controller);
            }

            return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.Keyboard);
        }

        if (Platform.Current == PlatformType.PS4)
        {
            return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.PS4);
        }
        if (Platform.Current == PlatformType.Nintendo)
        {
            return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.Switch);
        }
        
        return _iconSets.FirstOrDefault(s => s.PlatformType == ButtonPlatformType.XBox_PC_Controller);

    }
}

/// <summary>
/// Serialized inline in the ButtonIcons asset's list, and matched by its platform type.
/// </summary>
[System.Serializable]
public class PlatformButtonIconSet
{
    [SerializeField]
    private ButtonPlatformType _platformType;

    [SerializeField]
    private Sprite _activateIcon;
    [SerializeField]
    private Sprite _cancelIcon;
    [SerializeField]
    private Sprite _throwIcon;
    [SerializeField]
    private Sprite _serveIcon;
    [SerializeField]
    private Sprite _movementIcon;
    [SerializeField]
    private Sprite _movementLeftRight;
    [SerializeField]
    private Sprite _movementUpDown;

    public ButtonPlatformType PlatformType
    {
        get { return _platformType; }
    }

    public Sprite ActivateIcon
    {
        get { return _activateIcon; }
    }

    public Sprite CancelIcon
    {
        get { return _cancelIcon; }
    }

    public Sprite ThrowIcon
    {
        get { return _throwIcon; }
    }

    public Sprite ServeIcon
    {
        get { return _serveIcon; }
    }

    public Sprite MovmentIcon
    {
        get { return _movementIcon; }
    }

    public Sprite MovementLeftRightIcon
    {
        get { return _movementLeftRight; }
    }

    public Sprite MovementUpDownIcon
    {
        get { return _movementUpDown; }
    }
}
