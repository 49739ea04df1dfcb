/*
 * Prefixes the localized text of its Localize component with a string set per instance in the
 * inspector. Awake registers the handler on the localize event and forces a localization pass; an
 * empty translation or an empty prefix leaves the text unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ManualContent_PrefixedParagraph : ManualContent_Paragraph
{
    [SerializeField] private string _prefix = string.Empty;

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

        I2.Loc.Localize.MainTranslation = _prefix + I2.Loc.Localize.MainTranslation;
    }
}
