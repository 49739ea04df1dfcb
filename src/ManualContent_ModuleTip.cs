/*
 * Puts the theme's module-tip prefix in front of the text its Localize component produces. Awake
 * registers the handler on the localize event and forces a localization pass, so the prefix
 * appears at once; an empty translation is left unprefixed.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ManualContent_ModuleTip : ManualContent_Paragraph
{
    void Awake()
    {
        var localizeComponent = GetComponent<I2.Loc.Localize>();

        if (localizeComponent != null)
        {
            localizeComponent.LocalizeEvent.AddListener(OnModifyLocalization);
            localizeComponent.OnLocalize(true);
        }
    }

    public void OnModifyLocalization()
    {
        if (string.IsNullOrEmpty(I2.Loc.Localize.MainTranslation))
        {
            return;
        }

        I2.Loc.Localize.MainTranslation = NonSpawnSingletonGO<ManualThemes>.I.ModuleTipPrefix + I2.Loc.Localize.MainTranslation;
    }
}
