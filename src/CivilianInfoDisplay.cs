/*
 * Shows the persisted saved and lost civilian totals in two labels. It reads them from
 * PrefsManager once when the component starts, so later changes to the totals are not shown.
 */
using UnityEngine;

public class CivilianInfoDisplay : MonoBehaviour
{
    public MenuElementDecipher savedCiviliansLabed;
    public MenuElementDecipher lostCiviliansLabel;
    
    private void Start()
    {
        ShowScores();
    }

    private void ShowScores()
    {
        var saved = PrefsManager.GetTotalSavedCivilians().ToString();
        savedCiviliansLabed.ApplyCustomText(saved);

        var lost = PrefsManager.GetTotalLostCivilians().ToString();
        lostCiviliansLabel.ApplyCustomText(lost);
    }
}
