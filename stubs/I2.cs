// Stand-in for the I2 Localization plug-in (namespace I2.Loc). It is not the real library: it holds only
// what src calls and src/I2/Loc does not declare. Its one language source is the CSV data file
// src/Resources/I2Languages.csv: a header "Key,<Name;code>,..." and one row per term. A term with no row or
// an empty cell translates to the term itself. No right-to-left fixing, no parameters, no Google import.
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<LanguageSourceData> _sources;
        private static string _currentLanguage = "English";

        // A new run of the app starts in the default language.
        internal static void Reset()
        {
            _currentLanguage = "English";
            Localize.ResetLive();
        }

        public static List<LanguageSourceData> Sources
        {
            get
            {
                if (_sources == null)
                {
                    _sources = new List<LanguageSourceData>();
                    TextAsset asset = Resources.Load("I2Languages") as TextAsset;
                    if (asset == null)
                    {
                        Debug.LogError("I2 LocalizationManager: no language source at Resources/I2Languages");
                    }
                    else
                    {
                        _sources.Add(new LanguageSourceData(asset.text));
                    }
                }
                return _sources;
            }
        }

        public static string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                if (GetLanguageCode(value) == null)
                {
                    Debug.LogWarning("I2 LocalizationManager: unknown language '" + value + "', keeping " + _currentLanguage);
                    return;
                }
                if (value == _currentLanguage)
                {
                    return;
                }
                _currentLanguage = value;
                Localize.LocalizeAll();
            }
        }

        public static string CurrentLanguageCode
        {
            get { return GetLanguageCode(_currentLanguage); }
        }

        /// <summary>
        /// skipDisabled is ignored; this source marks no language disabled.
        /// </summary>
        public static List<string> GetAllLanguages(bool skipDisabled = true)
        {
            List<string> languages = new List<string>();
            foreach (LanguageSourceData source in Sources)
            {
                foreach (string name in source.LanguageNames)
                {
                    if (!languages.Contains(name))
                    {
                        languages.Add(name);
                    }
                }
            }
            return languages;
        }

        // The RTL and parameter arguments are accepted and ignored: the source holds no right-to-left language.
        public static string GetTranslation(string Term, bool FixForRTL_IfNeeded = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            if (string.IsNullOrEmpty(Term))
            {
                return string.Empty;
            }
            string language = overrideLanguage ?? _currentLanguage;
            foreach (LanguageSourceData source in Sources)
            {
                string translation = source.GetTranslation(Term, language);
                if (!string.IsNullOrEmpty(translation))
                {
                    return translation;
                }
            }
            return Term;
        }

        private static string GetLanguageCode(string language)
        {
            foreach (LanguageSourceData source in Sources)
            {
                int index = source.LanguageNames.IndexOf(language);
                if (index >= 0)
                {
                    return source.LanguageCodes[index];
                }
            }
            return null;
        }
    }

    public class LanguageSourceData
    {
        internal readonly List<string> LanguageNames = new List<string>();
        internal readonly List<string> LanguageCodes = new List<string>();
        private readonly Dictionary<string, List<string>> _terms = new Dictionary<string, List<string>>();

        internal LanguageSourceData(string csv)
        {
            string[] lines = csv.Replace("\r", "").Split('\n');
            List<string> header = SplitCsvLine(lines[0]);
            for (int i = 1; i < header.Count; i++)
            {
                string[] nameAndCode = header[i].Split(';');
                LanguageNames.Add(nameAndCode[0]);
                LanguageCodes.Add(nameAndCode.Length > 1 ? nameAndCode[1] : string.Empty);
            }
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                List<string> cells = SplitCsvLine(lines[i]);
                _terms[cells[0]] = cells.GetRange(1, cells.Count - 1);
            }
        }

        internal string GetTranslation(string term, string language)
        {
            List<string> cells;
            int index = LanguageNames.IndexOf(language);
            if (index < 0 || !_terms.TryGetValue(term, out cells) || index >= cells.Count)
            {
                return null;
            }
            return cells[index];
        }

        /// <summary>
        /// Only logs; I2 would download the spreadsheet linked to the source.
        /// </summary>
        public void Import_Google(bool forceUpdate, bool justCheck)
        {
            Debug.Log("I2 Import_Google: no Google spreadsheet here, nothing imported");
        }

        // A cell in double quotes may hold commas; "" inside quotes is one quote.
        private static List<string> SplitCsvLine(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                }
                else
                {
                    cell.Append(c);
                }
            }
            cells.Add(cell.ToString());
            return cells;
        }
    }

    public struct LocalizedString
    {
        public string Term;

        public override string ToString()
        {
            return LocalizationManager.GetTranslation(Term);
        }

        public static implicit operator string(LocalizedString localized)
        {
            return localized.ToString();
        }

        public static implicit operator LocalizedString(string term)
        {
            LocalizedString localized = new LocalizedString();
            localized.Term = term;
            return localized;
        }
    }

    // Translates its Term into the TextMesh Pro text on its GameObject when enabled, when asked and when the
    // language changes. Listeners of LocalizeEvent may rewrite MainTranslation before it is applied.
    // With no Term set, the label's text is taken as the term, once.
    public class Localize : MonoBehaviour
    {
        public static string MainTranslation;

        private static readonly List<Localize> _live = new List<Localize>();

        public string Term;
        public UnityEvent LocalizeEvent = new UnityEvent();

        private string _localizedLanguage;

        public void OnLocalize(bool Force = false)
        {
            if (!Force && _localizedLanguage == LocalizationManager.CurrentLanguage)
            {
                return;
            }
            _localizedLanguage = LocalizationManager.CurrentLanguage;
            // Only a TMP_Text on the same object is filled here; I2's Localize also drives other
            // targets such as Unity UI Text and TextMesh.
            TMP_Text label = GetComponent<TMP_Text>();
            if (string.IsNullOrEmpty(Term) && label != null)
            {
                Term = label.text;
            }
            MainTranslation = LocalizationManager.GetTranslation(Term);
            LocalizeEvent.Invoke();
            if (label != null)
            {
                label.text = MainTranslation;
            }
        }

        internal static void ResetLive()
        {
            _live.Clear();
        }

        internal static void LocalizeAll()
        {
            foreach (Localize localize in _live.ToArray())
            {
                if (localize != null)
                {
                    localize.OnLocalize();
                }
            }
        }

        void OnEnable()
        {
            _live.Add(this);
            OnLocalize();
        }

        void OnDisable()
        {
            _live.Remove(this);
        }
    }

    /// <summary>
    /// Empty here, so the Inspector shows a plain text field; I2 draws a term picker for it.
    /// </summary>
    public class TermsPopupAttribute : PropertyAttribute
    {
    }
}
