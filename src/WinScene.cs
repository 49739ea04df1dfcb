/*
 * Runs the post-win screen: Start chooses between the online article with share buttons and an
 * offline article, and subscribes handlers only to buttons left active. Read and share buttons
 * build a URL from the typed name and the scene's newsfeed story, log an analytics event and open
 * it. Continue goes to the rate-for-reward scene when ReviewSystemAvailable and ReviewShouldPopUp
 * both agree, else to the secondary win scene.
 */
using UnityEngine;
using UnityEngine.UI;
using FenteTor.UI;
using FenteTor.GameInput;
using I2.Loc;

public class WinScene : SceneManagerBase
{
	[SerializeField] InputField _nameInputField;
	[SerializeField] Text _inputFieldPlaceholder;
	public LocalizedString _placeholderTerm;
	[SerializeField] S2D_Button _readArticleButton;

	[SerializeField] GameObject _noBrowserContent;
	[SerializeField] Text _noBrowserFakeArticleTitle;

	[SerializeField] GameObject _socialShareSection;
	[SerializeField] S2D_Button _fbButton;
	[SerializeField] S2D_Button _twitterButton;
	[SerializeField] S2D_Button _emailButton;

	[SerializeField] S2D_Button _continueButton;

	WinNeewsfeedStory wns;

	/// <summary>
	/// Server config key; a missing key counts as disabled in ReviewSystemAvailable.
	/// </summary>
	const string _reviewAskEnabledRemoteKey = "REVIEW_ASK_ENABLED";

	protected override void Start()
	{
		_continueButton.E_ActionTriggered += OnContinueClicked;
		_inputFieldPlaceholder.text = _placeholderTerm;

		if (Debug.isDebugBuild)
			ServerGameConfig.ForceUpdate();

		if (Platform.SupportsWebBrowser) //web is supported
		{
			_readArticleButton.gameObject.SetActive(true);
			_noBrowserContent.SetActive(false);

			_socialShareSection.SetActive(true);
		}
		else //web is not supported
		{
			_readArticleButton.gameObject.SetActive(false);
			_noBrowserContent.SetActive(true);
			_noBrowserFakeArticleTitle.text = "Scientists discovered cooking together is good for your relationship";

			_socialShareSection.SetActive(false);
		}

		// activeInHierarchy is also false when a parent is inactive, in which case no handler is
		// attached even on web platforms.
		if (_readArticleButton.gameObject.activeInHierarchy)
		{
			_readArticleButton.E_ActionTriggered += OnURLButtonClicked;
		}

		if (_socialShareSection.activeInHierarchy)
		{
			_fbButton.E_ActionTriggered += OnURLButtonClicked;
			_twitterButton.E_ActionTriggered += OnURLButtonClicked;
			_emailButton.E_ActionTriggered += OnURLButtonClicked;
		}

		base.Start();
	}

	void OnURLButtonClicked(S2D_Clickable clicked)
	{
		// Looked up on first click and cached.
		if (wns == null)
			wns = FindObjectOfType<WinNeewsfeedStory>();

		ShareLinkGenerator slg = new ShareLinkGenerator(_nameInputField.text, wns.ArticleSuffix);
		// The main article URL is the default and is kept unless a share button matches.
		string URL = slg.MainArticleURL();

		if (clicked == _readArticleButton)
		{
			SendURLAnalytics(UrlShareType.MainArticlePage);
			URL = slg.MainArticleURL();
		}
		else if (clicked == _fbButton)
		{
			SendURLAnalytics(UrlShareType.Facebook);
			URL = slg.FacebookShareURL();
		}
		else if (clicked == _twitterButton)
		{
			SendURLAnalytics(UrlShareType.Twitter);
			URL = slg.TwitterShareURL();
		}
		else if (clicked == _emailButton)
		{
			SendURLAnalytics(UrlShareType.Email);
			URL = slg.EmailShareURL();
		}

		if (Debug.isDebugBuild)
			Debug.Log("Opening URL: " + URL);
		Application.OpenURL(URL);
	}

	void SendURLAnalytics(UrlShareType shareType)
	{
		if (!Platform.SupportsUnityAnalytics)
		{
			return;
		}

		string eventName = "winArticleOpened";

		string shareTypeString = shareType.ToString();
		string lang = LanguageHelper.Get2LetterISOCodeFromSystemLanguage();

		System.Collections.Generic.IDictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
		// The main article sends winArticleOpened with only userLang; each share button sends
		// winArticleShared and adds the enum name as shareType, e.g. "Twitter".
		if (shareType != UrlShareType.MainArticlePage)
		{
			eventName = "winArticleShared";
			data.Add("shareType", shareTypeString);
		}
		data.Add("userLang", lang);
		GameStats.SendCustomEvent(eventName, data);

		if (Debug.isDebugBuild || Logging.IsEnabled) Debug.LogFormat("Article shared. Lang: {0}  ShareType: {1}", lang, shareTypeString);
	}

	void OnContinueClicked(S2D_Clickable clicked)
	{
		if (ReviewSystemAvailable() && ReviewShouldPopUp())
		{
			GameStats.SendCustomEvent("ratingPopupAutoOpened");
			// Storing the current win count stops ReviewShouldPopUp from firing again at this same
			// count.
			PrefsManager.SetLastReviewAskWonCount(PrefsManager.GetTotalGamesWonCount());
			// Tells RateNoRewardScene to return to the secondary win scene.
			AppState.Instance.reviewAskBackScene = ReviewAskBackScene.WinScene;
			LevelManager.Instance.LoadLevel("03c_RateForReward");
		}
		else
		{
			LevelManager.Instance.LoadLevel("03a_WinSecondary");
		}
	}

	/// <summary>
	/// Checks, in order: no reward stored yet under "wasReviewed" (which RateNoRewardScene writes),
	/// at least one win, the remote key present and true, and an iOS, Android or Apple TV platform.
	/// </summary>
	bool ReviewSystemAvailable()
	{
		//make sure it's not yet rewarded
		if (PersistentData.GetBool("wasReviewed", false))
		{
			return false;
		}
		//make sure that at least one game was won
		if (PrefsManager.GetTotalGamesWonCount() < 1)
		{
			return false;
		}
		//check if disabled from server
		if (!ServerGameConfig.HasKey(_reviewAskEnabledRemoteKey) || !ServerGameConfig.GetBool(_reviewAskEnabledRemoteKey))
		{
			if (Debug.isDebugBuild) Debug.Log("Asking for review disabled in Remote Settings");
			return false;
		}
		//check current platform
		return (Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.Android || Platform.Current == PlatformType.AppleTV);
	}

	bool ReviewShouldPopUp()
	{
		// Asks on each new win count below 4, then at 5, 9, 13 and so on. Example: total 2 with
		// the last ask at 1 passes the second test. Total 5 with the last ask at 3 passes the
		// first, since (5 - 1) % 4 is 0. Total 6 with the last ask at 5 fails both.
		int gamesWonTotal = PrefsManager.GetTotalGamesWonCount();
		int lastReviewAskGamesWonTotal = PrefsManager.GetLastReviewAskWonCount();

		//if no game won do not ask
		if (gamesWonTotal == 0)
			return false;

		//if game is full do not ask for review anymore
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
			return false;

		//if is modulo of 4 and different than last review asked at and 
		//OR if more than last asked and lest than 4
		if(((gamesWonTotal - 1) % 4 == 0 && gamesWonTotal != lastReviewAskGamesWonTotal) ||
			(gamesWonTotal > lastReviewAskGamesWonTotal && gamesWonTotal < 4))
		{
			return true;
		}

		return false;
	}

	enum UrlShareType
	{
		/// <summary>
		/// Member names double as the shareType values sent to analytics.
		/// </summary>
		MainArticlePage, Facebook, Twitter, Email
	}
}
