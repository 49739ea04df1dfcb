/*
 * Shows the difficulty label and icon on the win screen. Unranked games always get the custom term
 * and icon, whatever the difficulty. In ranked games, Beginner, Normal and Expert get their own
 * terms and the icons normalIcon, challangeIcon and expertIcon respectively, so each icon name
 * sits one level above its difficulty. Any other value falls back to the Beginner term and
 * normalIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class WinDifficulty : MonoBehaviour
{
    [Header("References")]
    public MenuElementDecipher difficultyValue;
    public Image difficultyIcon;

    [Header("Sprites")]
    public Sprite customIcon;
    public Sprite normalIcon;
    public Sprite challangeIcon;
    public Sprite expertIcon;

    [Header("Terms")]
    public LocalizedString _difficultyBegginerTerm;
    public LocalizedString _difficultyNormalTerm;
    public LocalizedString _difficultyExpertTerm;
    public LocalizedString _difficultyCustomTerm;


    void Start()
    {
        difficultyValue.ApplyCustomText(DifficultyName(AppState.Instance.currentTimeDifficulty));
        difficultyIcon.sprite = DifficultyIcon(AppState.Instance.currentTimeDifficulty);
    }

    private string DifficultyName(TimeDifficulty td)
    {
        if (!AppState.Instance.isRankedGame)
        {
            // The method returns a string because LocalizedString converts implicitly to string.
            return _difficultyCustomTerm;
        }

        if (td == TimeDifficulty.Beginner)
        {
            return _difficultyBegginerTerm;
        }
        else if (td == TimeDifficulty.Normal)
        {
            return _difficultyNormalTerm;
        }
        else if (td == TimeDifficulty.Expert)
        {
            return _difficultyExpertTerm;
        }

        return _difficultyBegginerTerm;
    }

    private Sprite DifficultyIcon(TimeDifficulty td)
    {
        if (!AppState.Instance.isRankedGame)
        {
            return customIcon;
        }

        if (td == TimeDifficulty.Beginner)
        {
            return normalIcon;
        }
        else if (td == TimeDifficulty.Normal)
        {
            return challangeIcon;
        }
        else if (td == TimeDifficulty.Expert)
        {
            return expertIcon;
        }


        return normalIcon;
    }
}
