/*
 * A module page whose title replaces the one set by base Show with the localized module prefix
 * followed by the term.
 */
using UnityEngine;
using I2.Loc; //I2 Localization

public class ManualEntry_Module : ManualEntry
{
    public override void Show()
    {
        base.Show();

        _contentTitleLabel.text = ScriptLocalization.Manual.ModulePrefix + _titleTerm;
    }
}
