/*
 * Wraps one manual entry with display data for a language picker. It holds an upper-cased native
 * language name, a flag image URL built from the language code, and a blank 100×50 texture that a
 * downloader fills later. IsFlagDownloaded marks when that download has happened.
 */
using System.Globalization;
using UnityEngine;

public class ManualLangageVO
{
    public ManualLangageVO(ManualDataVO manualData)
    {
        ManualData = manualData;
        try
        {
            var culture = new CultureInfo(manualData.LanguageCode);
            LanguageNativeName = culture.NativeName.ToUpper();
        }
        catch (CultureNotFoundException)
        {
            // A code with no culture, such as "unknown", shows the code itself.
            LanguageNativeName = manualData.LanguageCode.ToUpper();
        }
        FlagURL = "https://manuals.example/storage/flags/" + manualData.LanguageCode + ".png";
        FlagTex = new Texture2D(100, 50);
        IsFlagDownloaded = false;
    }

    public ManualDataVO ManualData { get; private set; }
    public string LanguageNativeName { get; private set; }
    public string FlagURL { get; private set; }
    public Texture2D FlagTex { get; set; }
    public bool IsFlagDownloaded { get; set; }
}
