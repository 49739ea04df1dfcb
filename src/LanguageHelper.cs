/*
 * Turns Unity's system language into a lowercase two-letter code.
 */
using System;
using I2.Loc;
using UnityEngine;

public class LanguageHelper
{
    /// <summary>
    /// Maps Application.systemLanguage through a fixed table of uppercase codes, then lowercases
    /// the result; for example, German gives "DE" and then "de". Any language not in the table,
    /// such as ChineseSimplified or ChineseTraditional, keeps the "EN" default and returns "en".
    /// </summary>
    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        var lang =  Application.systemLanguage;
        // Default for every language the switch does not list.
        string targetLang = "EN";
        switch (lang)
        {
            case SystemLanguage.Afrikaans: targetLang = "AF"; break;
            case SystemLanguage.Arabic: targetLang = "AR"; break;
            case SystemLanguage.Basque: targetLang = "EU"; break;
            case SystemLanguage.Belarusian: targetLang = "BY"; break;
            case SystemLanguage.Bulgarian: targetLang = "BG"; break;
            case SystemLanguage.Catalan: targetLang = "CA"; break;
            case SystemLanguage.Chinese: targetLang = "ZH"; break;
            case SystemLanguage.Czech: targetLang = "CS"; break;
            case SystemLanguage.Danish: targetLang = "DA"; break;
            case SystemLanguage.Dutch: targetLang = "NL"; break;
            case SystemLanguage.English: targetLang = "EN"; break;
            case SystemLanguage.Estonian: targetLang = "ET"; break;
            case SystemLanguage.Faroese: targetLang = "FO"; break;
            case SystemLanguage.Finnish: targetLang = "FI"; break;
            case SystemLanguage.French: targetLang = "FR"; break;
            case SystemLanguage.German: targetLang = "DE"; break;
            case SystemLanguage.Greek: targetLang = "EL"; break;
            case SystemLanguage.Hebrew: targetLang = "IW"; break;
            case SystemLanguage.Hungarian: targetLang = "HU"; break;
            case SystemLanguage.Icelandic: targetLang = "IS"; break;
            case SystemLanguage.Indonesian: targetLang = "IN"; break;
            case SystemLanguage.Italian: targetLang = "IT"; break;
            case SystemLanguage.Japanese: targetLang = "JA"; break;
            case SystemLanguage.Korean: targetLang = "KO"; break;
            case SystemLanguage.Latvian: targetLang = "LV"; break;
            case SystemLanguage.Lithuanian: targetLang = "LT"; break;
            case SystemLanguage.Norwegian: targetLang = "NO"; break;
            case SystemLanguage.Polish: targetLang = "PL"; break;
            case SystemLanguage.Portuguese: targetLang = "PT"; break;
            case SystemLanguage.Romanian: targetLang = "RO"; break;
            case SystemLanguage.Russian: targetLang = "RU"; break;
            case SystemLanguage.SerboCroatian: targetLang = "SH"; break;
            case SystemLanguage.Slovak: targetLang = "SK"; break;
            case SystemLanguage.Slovenian: targetLang = "SL"; break;
            case SystemLanguage.Spanish: targetLang = "ES"; break;
            case SystemLanguage.Swedish: targetLang = "SV"; break;
            case SystemLanguage.Thai: targetLang = "TH"; break;
            case SystemLanguage.Turkish: targetLang = "TR"; break;
            case SystemLanguage.Ukrainian: targetLang = "UK"; break;
            // Unknown is listed explicitly and gets the same value as the default.
            case SystemLanguage.Unknown: targetLang = "EN"; break;
            case SystemLanguage.Vietnamese: targetLang = "VI"; break;
            }

        // Lowercased in one place, so every table entry can be written in uppercase. The result is
        // never null.
        targetLang = targetLang.ToLower();
        return targetLang;
    }
}
