/*
 * Sets up the credits screen: it hides the privacy and feedback buttons where the platform lacks
 * support, wires the remaining ones to handlers, and shows the app version. The privacy button
 * asks DataPrivacy for a URL. OpenUrl or OnFailure then re-enables the button, and a successful
 * open sets urlOpened so the next regain of focus fetches the opt-out status again. Feedback opens
 * a mail draft on standalone builds and otherwise loads one of two rating scenes.
 */
using I2.Loc;
using FenteTor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;

public class CreditsScene : SceneManagerBase
{

    [SerializeField]
    private S2D_Button _privacySettingsButton;

    [SerializeField]
    private S2D_Button _feedbackButton;

    [SerializeField]
    private TextMeshProUGUI _versionLabel;
    
    private const string _reviewAskEnabledRemoteKey = "REVIEW_ASK_ENABLED";
    
    bool urlOpened;

    protected override void Start()
    {
        // The privacy page needs both analytics and a web browser; if either is missing, the
        // button is disabled and hidden.
        if(!Platform.SupportsUnityAnalytics || !Platform.SupportsWebBrowser)
        {
            _privacySettingsButton.Disable("notAvailable");
            _privacySettingsButton.gameObject.SetActive(false);
        }
        
        // Feedback stays only on iOS, Android, Apple TV and standalone builds.
        if(Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.Android
            && Platform.Current != PlatformType.AppleTV && !Platform.IsStandalone)
        {
            _feedbackButton.Disable("notAvailable");
            _feedbackButton.gameObject.SetActive(false);
        }

        if (!_privacySettingsButton.IsDisabled)
        {
            _privacySettingsButton.E_ActionTriggered += OpenDataPrivacyUrl;
        }
            
        if (!_feedbackButton.IsDisabled)
        {
            _feedbackButton.E_ActionTriggered += OnFeedbackClicked;
        }

        _versionLabel.text = "version " + Application.version;

        base.Start();
    }

    void OnFeedbackClicked(S2D_Clickable clicked)
    {
        if (Platform.IsStandalone)
        {
            GameStats.SendCustomEvent("emailFeedbackSent");
            OpenEmailFeedback();
        }
        else
        {
            // RateForReward loads only when the unlock state is FreeNoReview and the remote key
            // exists and is true. A missing key, a false value or any other unlock state gives
            // RateNoReward.
            if(AppModel.Instance.GameUnlockState() == GameUnlockType.FreeNoReview && ServerGameConfig.HasKey(_reviewAskEnabledRemoteKey) && ServerGameConfig.GetBool(_reviewAskEnabledRemoteKey, false))
            {               
                if(Debug.isDebugBuild)
                    Debug.Log("Asking for review enabled in Remote Settings");
                
                LevelManager.Instance.LoadLevel("03c_RateForReward");
            }
            else
            {
                LevelManager.Instance.LoadLevel("03d_RateNoReward");
            }
        }
    }

    void OpenDataPrivacyUrl(S2D_Clickable clicked)
    {
        // The "temp" disable lasts until OpenUrl or OnFailure re-enables the button.
        _privacySettingsButton.Disable("temp");
        DataPrivacy.FetchPrivacyUrl(OpenUrl, OnFailure);
    }

    void OnFailure(string reason)
    {
        _privacySettingsButton.ReEnable("temp", false);
        Debug.LogWarning(string.Format("Failed to get data privacy url: {0}", reason));
    }

    void OpenUrl(string url)
    {
        _privacySettingsButton.ReEnable("temp", false);
        urlOpened = true;
        Application.OpenURL(url);
    }

    void OpenEmailFeedback()
    {
        string subject = EscapeURLForMail(string.Format("Them Bombs feedback (game version: {0}, platform: {1}, device: {2}) ", Application.version, Platform.Current, SystemInfo.deviceModel));
        string body = EscapeURLForMail(string.Empty);        
        string finalURL = "mailto:contact@studio.example?subject=" + subject + "&body=" + body;
        Application.OpenURL (finalURL);
    }


    static string EscapeURLForMail(string url)
    {
        // EscapeURL writes spaces as '+', but mailto links expect %20, so "a b" becomes "a+b" and
        // then "a%20b"; a literal '+' is already encoded differently and is unaffected.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Only the first regain of focus after opening the privacy URL refetches, because the flag
        // is cleared at once.
        if(hasFocus && urlOpened)
        {
            urlOpened = false;

            //send to analytics again
            DataPrivacy.FetchOptOutStatus();
        }
    }
}
