/*
 * Drives the main menu. Awake disables or hides buttons that the platform or unlock state cannot
 * use, and Start subscribes only to buttons still enabled, so Awake must run first. Clicks load
 * the matching scene, open a community link or quit. A remote-config message, when long enough,
 * fills the notification area, and its button opens a remote URL. Purchase results from the in-app
 * relay recheck whether the full-version button should disappear.
 */
#region Using Directives

using FenteTor.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

#endregion

public class MainMenuScene : SceneManagerBase
{
	#region Serialized Variables

	[Header("Scene Buttons")]
	[SerializeField]
	private S2D_Button _playAsHeroButton = null;

	[SerializeField]
	private S2D_Button _playAsExpertButton = null;

	[SerializeField]
	private S2D_Button _howToPlayButton = null;

	[SerializeField]
	private S2D_Button _aboutFullButton = null;

	[SerializeField]
	private S2D_Button _statsButton = null;

	[SerializeField]
	private S2D_Button _settingsButton = null;

	[SerializeField]
	private S2D_Button _quitButton = null;

	[SerializeField]
	private S2D_Button _discordFindPlayersButton = null;

	[SerializeField]
	private GameObject _discordNonConsolePoster = null;

	[SerializeField]
	private GameObject _discordConsolePoster = null;

	[SerializeField]
	private GameObject _socialContainer = null;

	[SerializeField]
	private S2D_Button _facebookButton = null;

	[SerializeField]
	private S2D_Button _twitterButton = null;

	[SerializeField]
	private S2D_Button _discordButton = null;

	[Header("Notification area")]
	[SerializeField]
	private GameObject _notificationArea = null;

	[SerializeField]
	private TextMeshProUGUI _notificationText = null;

	[SerializeField]
	private S2D_Button _notificationButton = null;

	/// <summary>
	/// Remote config keys for the notification text and for the URL its button opens.
	/// </summary>
	const string _notificationTextRemoteKey = "NOTIFICATION_TEXT";
	const string _notificationURLRemoteKey = "NOTIFICATION_URL";
	#endregion

	#region Unity Events

	private void Awake()
	{
		// Runs before Start, so a fully unlocked game has the full-version button disabled before
		// Start decides whether to subscribe to it.
		CheckDisableFullVersionButton();

		if (!Platform.IsStandalone)
		{
			_quitButton.Disable("notNeeded");
			_quitButton.gameObject.SetActive(false);
		}

		// Without a web browser, the social links, find-players and notification buttons are
		// disabled under one reason tag, and the console poster is shown instead.
		if (Platform.SupportsWebBrowser)
		{
			_discordConsolePoster.SetActive(false);
			_discordNonConsolePoster.SetActive(true);
			_socialContainer.SetActive(true);
		}
		else
		{
			_discordConsolePoster.SetActive(true);
			_discordNonConsolePoster.SetActive(false);
			_socialContainer.SetActive(false);

			_facebookButton.Disable("noBrowserSupport");
			_twitterButton.Disable("noBrowserSupport");
			_discordButton.Disable("noBrowserSupport");
			_facebookButton.Disable("noBrowserSupport");
			_discordFindPlayersButton.Disable("noBrowserSupport");
			_notificationButton.Disable("noBrowserSupport");
		}
	}

	protected override void Start()
	{
		_playAsHeroButton.E_ActionTriggered += OnPlayAsHeroClicked;
		_playAsExpertButton.E_ActionTriggered += OnPlayAsExpertClicked;

		// Each optional button gets a handler only when Awake left it enabled.
		if (!_aboutFullButton.IsDisabled)
		{
			_aboutFullButton.E_ActionTriggered += OnAboutFullClicked;
		}

		_howToPlayButton.E_ActionTriggered += OnHowToPlayClicked;
		_statsButton.E_ActionTriggered += OnStatsClicked;
		_settingsButton.E_ActionTriggered += OnSettingsClicked;

		if (!_quitButton.IsDisabled)
		{
			_quitButton.E_ActionTriggered += OnQuitClicked;
		}

		if (!_facebookButton.IsDisabled)
		{
			_facebookButton.E_ActionTriggered += OnUrlOpenClicked;
		}

		if (!_twitterButton.IsDisabled)
		{
			_twitterButton.E_ActionTriggered += OnUrlOpenClicked;
		}

		if (!_discordButton.IsDisabled)
		{
			_discordButton.E_ActionTriggered += OnUrlOpenClicked;
		}

		if (!_discordFindPlayersButton.IsDisabled)
		{
			_discordFindPlayersButton.E_ActionTriggered += OnUrlOpenClicked;
		}

		if (!_notificationButton.IsDisabled)
		{
			_notificationButton.E_ActionTriggered += OnUrlOpenClicked;
		}

		// The relay event is subscribed only where purchases are supported; OnDestroy removes it
		// under the same check.
		if (IAP_Relay.IAP_Supported)
		{
			IAP_Relay.E_TransactionProcessingEnded += OnTransactionResult;
		}

		CheckShowNotification();

		base.Start();
	}
	#endregion

	private void CheckShowNotification()
	{
		// Debug builds force a remote config refresh before reading.
		if (Debug.isDebugBuild)
		{
			ServerGameConfig.ForceUpdate();
		}

		if (!ServerGameConfig.HasKey(_notificationTextRemoteKey))
		{
			_notificationArea.SetActive(false);
			return;
		}

		string notifictationMessage = ServerGameConfig.GetString(_notificationTextRemoteKey, "na");
		// Messages under four characters count as none, which covers the two-letter fallback. A
		// long enough message activates the area, shows the button and lifts the noText disable
		// reason that the short case adds.
		if (notifictationMessage.Length >= 4)
		{
			_notificationArea.SetActive(true);
			_notificationButton.gameObject.SetActive(true);
			_notificationButton.Show(1f);
			_notificationButton.ReEnable("noText");
			_notificationText.text = notifictationMessage;
		}
		else
		{
			_notificationArea.SetActive(false);
			_notificationButton.Disable("noText");
		}
	}

	private void OnDestroy()
	{
		if (IAP_Relay.IAP_Supported)
		{
			// Removes the handler so the relay stops calling this menu once the scene is gone.
			IAP_Relay.E_TransactionProcessingEnded -= OnTransactionResult;
		}
	}

	private void OnUrlOpenClicked(S2D_Clickable clicked)
	{
		// One handler serves all link buttons and picks the destination by comparing the sender
		// with each field. Each branch sends its analytics event before opening the URL.
		if (clicked == _facebookButton)
		{
			SendAnalyticsData("communityIconClicked_FB");
			Application.OpenURL("https://www.facebook.com/examplegame/");
		}
		else if (clicked == _twitterButton)
		{
			SendAnalyticsData("communityIconClicked_Twitter");
			Application.OpenURL("https://twitter.com/example_game");
		}
		else if (clicked == _discordButton)
		{
			SendAnalyticsData("communityIconClicked_Discord");
			Application.OpenURL("https://www.game-site.example/discord");
		}
		else if (clicked == _discordFindPlayersButton)
		{
			SendAnalyticsData("findPartnersClicked");
			Application.OpenURL("https://www.game-site.example/findplayers");
		}

		else if (clicked == _notificationButton)
		{
			// The notification URL is read on click, not at start. A missing key, or a value under
			// four characters, opens nothing and sends no event.
			if (!ServerGameConfig.HasKey(_notificationURLRemoteKey))
			{
				return;
			}

			string notificationURL = ServerGameConfig.GetString(_notificationURLRemoteKey, "na");
			if (notificationURL.Length >= 4)
			{
				SendAnalyticsData("notificationTextClicked");
				Application.OpenURL(notificationURL);
			}
		}
	}

	private void OnTransactionResult(PurchaseTransactionState resultState)
	{
		// A finished purchase may have fully unlocked the game, so the full-version button is
		// rechecked.
		CheckDisableFullVersionButton();
	}

	private void CheckDisableFullVersionButton()
	{
		// Only the fully unlocked state hides the button; other states leave it as it is.
		if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
		{
			_aboutFullButton.Disable("fullUnlocked");
			_aboutFullButton.gameObject.SetActive(false);
		}
	}

	private void OnPlayAsHeroClicked(S2D_Clickable clickable)
	{
		// On Android and iOS, the free and paid builds use separate difficulty scenes; other
		// platforms always use the premium one.
		if (Platform.Current == PlatformType.Android || Platform.Current == PlatformType.iOS)
		{
			if (AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
			{
				// Free mobile version
				LevelManager.Instance.LoadLevel("01c_DifficultySelect_F2P");
			}
			else
			{
				// Paid mobile version
				LevelManager.Instance.LoadLevel("01c_DifficultySelect_Premium");
			}
		}
		else
		{
			// All other
			LevelManager.Instance.LoadLevel("01c_DifficultySelect_Premium");
		}
	}

	private void OnPlayAsExpertClicked(S2D_Clickable clickable)
	{
		GameStats.SendCustomEvent("inGameManualOpened");

		// The loading scene reads sceneToLoad and loads the manual once its reveal ends.
		AppState.Instance.sceneToLoad = "02d_ExpertManual";
		MenuBackgroundSketches sketches = FindObjectOfType<MenuBackgroundSketches>();
		if (sketches != null)
		{
			Destroy(sketches.gameObject);
		}
		LevelManager.Instance.LoadLevel("01h_LoadingScene");
	}

	private void OnHowToPlayClicked(S2D_Clickable clickable)
	{
		LevelManager.Instance.LoadLevel("01a_HowToPlay");
	}

	private void OnAboutFullClicked(S2D_Clickable clickable)
	{
		// Tells the full-version screen to return to the start scene.
		AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
		LevelManager.Instance.LoadLevel("01i_AboutFull");
	}

	private void OnStatsClicked(S2D_Clickable clickable)
	{
		LevelManager.Instance.LoadLevel("01e_Stats");
	}

	private void OnSettingsClicked(S2D_Clickable clickable)
	{
		LevelManager.Instance.LoadLevel("01b_Settings");
	}

	private void OnQuitClicked(S2D_Clickable clickable)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Application quit reqested");
		}

		Application.Quit();
	}

	private void SendAnalyticsData(string eventName)
	{

		GameStats.SendCustomEvent(eventName);
	}
}
