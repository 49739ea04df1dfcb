/*
 * Shows a slide that offers the game manual and a row of language flags for the available manuals.
 * On start it loads manual metadata from a bundled JSON resource. Where server calls are allowed,
 * it then tries to replace that data with JSON from a server before building the flags; otherwise
 * it builds them from the bundled data. Each flag image comes from a local resource or is
 * downloaded. The main flag shows the current UI language or English, and on platforms with a web
 * browser the button opens the best manual's link.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LitJson;

using FenteTor.UI;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class HTPSlide03Manual : HTPSlide
{
    [Space(10)]
    [SerializeField]
    private S2D_Button _downloadManualButton;

    [SerializeField]
    private ManualLanguageFlag _mainFlag;

    [SerializeField]
    private TextMeshProUGUI _callToAction;
    [SerializeField]
    private TextMeshProUGUI _callToActionNoBrowser;

    [Space(10)]
    [SerializeField]
    private GameObject _flagPrefab;
    [SerializeField]
    private Transform _flagGroup;

    /// <summary>
    /// Keeps the bundled data unless the server JSON parses. If both fail it stays null and no
    /// flags are built.
    /// </summary>
    private AvailableManualsVO _availableManuals;

    protected override void Start()
    {
        base.Start();
        _mainFlag.DisableFlag();
        DownloadManualData();

        // Without a browser the button is disabled and hidden, and the alternate call-to-action
        // text is shown instead.
        if (Platform.SupportsWebBrowser)
        {
            _downloadManualButton.E_ActionTriggered += OnDownloadManualClicked;
            _callToActionNoBrowser.gameObject.SetActive(false);
            _callToAction.gameObject.SetActive(true);
        }
        else
        {
            _downloadManualButton.Disable("noBrowser");
            _downloadManualButton.gameObject.SetActive(false);
            _callToActionNoBrowser.gameObject.SetActive(true);
            _callToAction.gameObject.SetActive(false);
        }
    }

    public override void ShowSlide()
    {
        _callToAction.text = "www.game-site.example/manual";
        _callToActionNoBrowser.text = "www.game-site.example/manual";
        base.ShowSlide();
    }

    private void DownloadManualData()
    {
        try
        {
            // A missing resource leaves versionList null, so reading its text throws into the
            // catch, which logs the error and leaves _availableManuals unchanged.
            TextAsset versionList = Resources.Load("manualVersion") as TextAsset;
            _availableManuals = JsonMapper.ToObject<AvailableManualsVO>(versionList.text);
            if (Debug.isDebugBuild)
            {
                Debug.Log("Available Manuals data loaded from internal file. ");
            }
        }
        catch (Exception e)
        {
            Debug.LogException(new Exception("Could not parse internal JSON with manual versions", e));
        }
        
        // Flags are built from whichever path runs: right here, or once the coroutine ends,
        // whatever its outcome.
        if (Platform.SupportsExternalServerCalls)
        {
            StartCoroutine(CoR_LoadAvailableManualsDataFromServer());    
        }
        else
        {
            LoadFlagImages();
        }
    }

    private IEnumerator CoR_LoadAvailableManualsDataFromServer()
    {
        WWW www = new WWW("https://game-site.example/api/manuals");
        // Yielding the WWW object suspends the coroutine until the request completes.
        yield return www;
        if (www.error == null)
        {
            try
            {
                _availableManuals = JsonMapper.ToObject<AvailableManualsVO>(www.text);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Available Manuals data updated form server");
                }
                LoadFlagImages();
            }
            catch (Exception e)
            {
                // A parse failure keeps the bundled data, so flags are still built from it.
                Debug.LogException(new Exception("Could not parse server JSON with manual versions", e));
                LoadFlagImages();
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Cannot reach server. Error: " + www.error);
            }
            LoadFlagImages();
        }
        www.Dispose();
    }

    private void LoadFlagImages()
    {
        if (_availableManuals == null)
        {
            return;
        }

        // Each manual for the current platform becomes one ManualLangageVO, and sorting by
        // language code sets the order of the flags in the group.
        List<ManualDataVO> manualsToDisplay = ManualVersionHelper.ManualsForCurrentPlatform(_availableManuals);
        List<ManualLangageVO> downloadedManuals = new List<ManualLangageVO>(manualsToDisplay.Count);

        foreach (var manualData in manualsToDisplay)
        {
            downloadedManuals.Add(new ManualLangageVO(manualData));
        }

        downloadedManuals = downloadedManuals.OrderBy(x => x.ManualData.LanguageCode).ToList();

        foreach (var downloadedManual in downloadedManuals)
        {
            CreateFlag(downloadedManual);
        }

        // The UI language is lowercased and pt-br becomes pt before looking for a matching manual.
        // If none matches, English is used. With neither, the main flag stays disabled as Start
        // left it.
        string langISO = I2.Loc.LocalizationManager.CurrentLanguageCode.ToLower();
        if (langISO == "pt-br")
        {
            langISO = "pt";
        }

        ManualLangageVO mainFlagSet = downloadedManuals.FirstOrDefault(m => m.ManualData.LanguageCode == langISO);
        if (mainFlagSet == null)
        {
            mainFlagSet = downloadedManuals.FirstOrDefault(m => m.ManualData.LanguageCode == "en");
        }
        if (mainFlagSet != null)
        {
            LoadLanguageFlag(_mainFlag, mainFlagSet);
        }
    }

    private void CreateFlag(ManualLangageVO languageVo)
    {
        GameObject flagObj = Instantiate(_flagPrefab, _flagGroup);
        ManualLanguageFlag flag = flagObj.GetComponent<ManualLanguageFlag>();

        LoadLanguageFlag(flag, languageVo);
    }

    private void LoadLanguageFlag(ManualLanguageFlag flag, ManualLangageVO languageVo)
    {
        // The flag stays hidden until its image is ready. A local sprite named after the language
        // code under LangFlags is tried first; its texture goes into the record and Apply uploads
        // it.
        flag.DisableFlag();
        Sprite flagSprite = Resources.Load<Sprite>("LangFlags/" + languageVo.ManualData.LanguageCode);
        if (flagSprite != null)
        {
            languageVo.FlagTex = flagSprite.texture;
            languageVo.FlagTex.Apply();
            languageVo.IsFlagDownloaded = true;
            flag.ApplyFlagAndName(languageVo);
            flag.EnableFlag();
        }
        else
        {
            // With no local sprite, the image is fetched from the record's flag URL.
            StartCoroutine(CoR_DownloadFlagFromWWW(flag, languageVo));
        }
    }

    private IEnumerator CoR_DownloadFlagFromWWW(ManualLanguageFlag flag, ManualLangageVO languageVo)
    {
        WWW www = new WWW(languageVo.FlagURL);
        yield return www;

        if (www.error == null)
        {
            // The image is loaded into the existing FlagTex rather than into a new texture, so the
            // record must already hold one.
            www.LoadImageIntoTexture(languageVo.FlagTex);
            languageVo.FlagTex.Apply();
            languageVo.IsFlagDownloaded = true;
            flag.ApplyFlagAndName(languageVo);
            flag.EnableFlag();
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Could not load flag texture from URL: " + languageVo.FlagURL);
            }
            // A failed download hides the whole flag object.
            flag.gameObject.SetActive(false);
        }
        www.Dispose();
    }

    private void OnDownloadManualClicked(S2D_Clickable clicked)
    {
        // Falls back to the fixed manual page when there is no best manual or it has no download
        // path.
        string manualURL = "https://game-site.example/manual";
        ManualDataVO bestManual = ManualVersionHelper.GetBestManual(_availableManuals);
        if (bestManual != null && !string.IsNullOrEmpty(bestManual.FileDownloadPath))
        {
            manualURL = bestManual.FileDownloadPath;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Opening URL: " + manualURL);
        }
        GameStats.SendCustomEvent("manualDownloadClicked");
        Application.OpenURL(manualURL);
    }
}
