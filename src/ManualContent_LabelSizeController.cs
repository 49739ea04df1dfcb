/*
 * Caps the font size of a group of labels according to the current localization language by
 * turning on their text auto-sizing with a per-language maximum. At Start it fills the label list
 * from its children (editor edit mode only, when the list is empty), picks the cap for the current
 * language code, subscribes to the first label's font-size event and applies the cap once. Every
 * later resize of that first label re-runs the check for all labels.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ManualContent_LabelSizeController : MonoBehaviour
{
    /// <summary>
    /// Only the first label's font size is compared with the cap and only its event is listened to;
    /// the other labels just follow its result.
    /// </summary>
    [SerializeField] private ManualContent_SimpleLabel[] _controlledLabels;
    /// <summary>
    /// Stays 0 when the language code matches none of the nine codes checked, which
    /// OnLabelFontSizeChanged treats as no cap.
    /// </summary>
    private float _maxSize;

    /// <summary>
    /// A value of zero or less, such as the default -1, means no cap for that language.
    /// </summary>
    [SerializeField] private float _maxSizeEn = -1f;
    [SerializeField] private float _maxSizeFr = -1f;
    [SerializeField] private float _maxSizeIt = -1f;
    [SerializeField] private float _maxSizeDe = -1f;
    [SerializeField] private float _maxSizeEs = -1f;
    [SerializeField] private float _maxSizePt = -1f;
    [SerializeField] private float _maxSizeRu = -1f;
    [SerializeField] private float _maxSizePl = -1f;
    [SerializeField] private float _maxSizeEl = -1f;

    private void Start()
    {
        if (Platform.IsEditor && !Application.isPlaying)
        {
            if (_controlledLabels == null || _controlledLabels.Length == 0)
            {
                // In play mode an empty list is not filled, so nothing is subscribed and no cap is
                // applied.
                _controlledLabels = GetComponentsInChildren<ManualContent_SimpleLabel>();
            }
        }

        EstablishMaxSize();

        if(_controlledLabels != null &&  _controlledLabels.Length > 0)
        {
            _controlledLabels[0].E_LabelFontSizeChanged += OnLabelFontSizeChanged;
            // Applies once right away, because the event only reports later size changes.
            OnLabelFontSizeChanged();
        }
    }

    void OnLabelFontSizeChanged()
    {
        // Example: with a cap of 40, a first label at 48 puts every label on auto-sizing with a
        // maximum of 40; a first label at 36 turns auto-sizing off for all of them.
        if (_maxSize > 0f)
        {
            if(_controlledLabels[0].TargetLabelRef.fontSize > _maxSize)
            {
                foreach (var label in _controlledLabels)
                {
                    label.TargetLabelRef.enableAutoSizing = true;
                    label.TargetLabelRef.fontSizeMax = _maxSize;
                }
            }
            else
            {
                foreach (var label in _controlledLabels)
                {
                    label.TargetLabelRef.enableAutoSizing = false;
                }
            }
            
        }
        else
        {
            foreach (var label in _controlledLabels)
            {
                label.TargetLabelRef.enableAutoSizing = false;
            }
        }
    }

    private void EstablishMaxSize()
    {
        // Compares exact codes, so Portuguese matches only "pt-BR". This runs only from Start, so
        // the cap is not re-read after a language change.
        string currentLanguage = I2.Loc.LocalizationManager.CurrentLanguageCode;

        if (currentLanguage == "en")
        {
            _maxSize = _maxSizeEn;
        }

        if (currentLanguage == "fr")
        {
            _maxSize = _maxSizeFr;
        }

        if (currentLanguage == "it")
        {
            _maxSize = _maxSizeIt;
        }

        if (currentLanguage == "de")
        {
            _maxSize = _maxSizeDe;
        }

        if (currentLanguage == "es")
        {
            _maxSize = _maxSizeEs;
        }

        if (currentLanguage == "pt-BR")
        {
            _maxSize = _maxSizePt;
        }

        if (currentLanguage == "ru")
        {
            _maxSize = _maxSizeRu;
        }

        if (currentLanguage == "pl")
        {
            _maxSize = _maxSizePl;
        }

        if (currentLanguage == "el")
        {
            _maxSize = _maxSizeEl;
        }
    }
}
