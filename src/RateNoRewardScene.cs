/*
 * Runs a review prompt as a short chain of panels: a question with yes, no and later buttons, then
 * a review or an email call to action, then a thank-you panel with an accept button. All six
 * buttons feed OnButtonClicked, which picks the next panel or leaves through LoadBackScene. The
 * thank-you panel is not shown by the click itself. OnApplicationFocus shows it when the app
 * regains focus after the review URL or the mail client opened. The scene to leave to is chosen
 * from AppState.reviewAskBackScene, which the calling scene sets before loading this one.
 */
using UnityEngine;
using FenteTor.UI;
using FenteTor.GameInput;

public class RateNoRewardScene : SceneManagerBase
{
	[Header("Texts")]
	[SerializeField] GameObject _mainTitle;
	[SerializeField] MenuElementDecipher _mainTitleDecypher;
	[SerializeField] S2D_SHB_FadeInOut _positiveCallToAction;
	[SerializeField] S2D_SHB_FadeInOut _negativeCallToAction;
	[SerializeField] GameObject _thankYouTitle;
	[SerializeField] MenuElementDecipher _thankYouTitleDecypher;

	[Header("Buttons")]
	[SerializeField] S2D_Button _yesButton;
	[SerializeField] S2D_Button _noButton;
	[SerializeField] S2D_Button _laterButton;
	[SerializeField] S2D_Button _giveReviewButton;
	[SerializeField] S2D_Button _sendEmailButton;
	[SerializeField] S2D_Button _acceptRewardButton;

	/// <summary>
	/// Set by the review and email buttons; OnApplicationFocus only switches to the thank-you panel
	/// while this is true.
	/// </summary>
	bool _feedbackGiven = false;

	protected override void Start()
	{
		HideAll();

		_yesButton.E_ActionTriggered += OnButtonClicked;
		_noButton.E_ActionTriggered += OnButtonClicked;
		_laterButton.E_ActionTriggered += OnButtonClicked;
		_giveReviewButton.E_ActionTriggered += OnButtonClicked;
		_sendEmailButton.E_ActionTriggered += OnButtonClicked;
		_acceptRewardButton.E_ActionTriggered += OnButtonClicked;

		ShowPhaseOne();

		// Read by WinSecondaryScene, which skips the full-version page once right after this
		// prompt and then clears the flag.
		AppState.Instance.reviewJustAskedFor = true;

		base.Start();
	}

	protected override void LoadBackScene(S2D_Clickable clickable)
	{
		// From WinScene it goes back to the secondary win scene. From difficulty select it goes to
		// the free or premium variant, depending on the unlock state. Any other value goes to the
		// start scene. The name must be set before base.LoadBackScene, which loads whatever
		// _backSceneName holds.
		if (AppState.Instance.reviewAskBackScene == ReviewAskBackScene.WinScene)
		{
			_backSceneName = "03a_WinSecondary";
		}
		else if (AppState.Instance.reviewAskBackScene == ReviewAskBackScene.DifficultyScene)
		{
			if (AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
			{
				_backSceneName = "01c_DifficultySelect_F2P";
			}
			else
			{
				_backSceneName = "01c_DifficultySelect_Premium";
			}
		}
		else
		{
			_backSceneName = "01a_Start";
		}
		base.LoadBackScene(clickable);
	}

	void HideAll()
	{
		_mainTitle.SetActive(false);
		_positiveCallToAction.HideOnAwake();
		_negativeCallToAction.HideOnAwake();
		_thankYouTitle.SetActive(false);

		_yesButton.gameObject.SetActive(false);
		_noButton.gameObject.SetActive(false);
		_laterButton.gameObject.SetActive(false);
		_giveReviewButton.gameObject.SetActive(false);
		_sendEmailButton.gameObject.SetActive(false);
		_acceptRewardButton.gameObject.SetActive(false);
	}

	void ShowPhaseOne()
	{
		// Input stays off for 3 s, which covers the staggered reveals at 1.5, 2 and 2.5 s; focus
		// is reset after the same delay.
		SelfSpawnSingletonGO<VirtualPointer>.I.DisableInputFor(3f);

		_mainTitle.SetActive(true);
		_mainTitleDecypher.ApplyTextFromTerm();
		_yesButton.Show(1.5f);
		_noButton.Show(2f);
		_laterButton.Show(2.5f);

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(3f);
	}

	void ShowPhaseTwoPositive()
	{
		// Both second panels use the same timing: question buttons hidden at once, call to action
		// at 0.5 s, its button at 1 s, input and focus held for 1 s.
		SelfSpawnSingletonGO<VirtualPointer>.I.DisableInputFor(1f);

		_mainTitle.SetActive(false);

		_yesButton.Hide(0f, true);
		_noButton.Hide(0f, true);
		_laterButton.Hide(0f, true);

		_positiveCallToAction.Show(0.5f);
		_giveReviewButton.Show(1f);

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(1f);
	}

	void ShowPhaseTwoNegative()
	{
		SelfSpawnSingletonGO<VirtualPointer>.I.DisableInputFor(1f);

		_mainTitle.SetActive(false);

		_yesButton.Hide(0f, true);
		_noButton.Hide(0f, true);
		_laterButton.Hide(0f, true);

		_negativeCallToAction.Show(0.5f);
		_sendEmailButton.Show(1f);

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(1f);
	}

	void ShowThankYou()
	{
		SelfSpawnSingletonGO<VirtualPointer>.I.DisableInputFor(2f);

		_mainTitle.SetActive(false);

		_positiveCallToAction.HideOnAwake();
		_negativeCallToAction.HideOnAwake();

		_sendEmailButton.Hide(0f, true);
		_giveReviewButton.Hide(0f, true);

		_thankYouTitle.gameObject.SetActive(true);
		_thankYouTitleDecypher.ApplyTextFromTerm();

		_acceptRewardButton.Show(1f);

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(2f);
	}

	void OnButtonClicked(S2D_Clickable clicked)
	{
		if (clicked == _yesButton)
		{
			ShowPhaseTwoPositive();
		}
		else if (clicked == _noButton)
		{
			ShowPhaseTwoNegative();
		}
		else if (clicked == _laterButton)
		{
			LoadBackScene(clicked);
		}
		else if (clicked == _giveReviewButton)
		{
			// The reward flag is written when the button is pressed, before the URL opens, so it
			// does not depend on a review actually being posted.
			_feedbackGiven = true;
			UnlockReward();
			GameStats.SendCustomEvent("reviewGiven");
			Application.OpenURL(AppModel.Instance.ReviewURL());
		}
		else if (clicked == _sendEmailButton)
		{
			_feedbackGiven = true;
			UnlockReward();
			GameStats.SendCustomEvent("emailFeedbackSent");
			OpenEmailFeedback();
		}
		else if (clicked == _acceptRewardButton)
		{
			LoadBackScene(clicked);
		}
	}

	void UnlockReward()
	{
		PersistentData.SetBool("wasReviewed", true);
	}

	void OpenEmailFeedback()
	{
		string emailSubject = EscapeURLForMail(string.Format("Them Bombs feedback (game version: {0}, platform: {1}, device: {2}) ", Application.version, Platform.Current, SystemInfo.deviceModel));
		string emailBody = EscapeURLForMail(string.Empty);

		string emailURL = string.Format("mailto:feedback@studio.example?subject={0}&body={1}", emailSubject, emailBody);
		Application.OpenURL(emailURL);
	}

	string EscapeURLForMail(string url)
	{
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	void OnApplicationFocus(bool hasFocus)
	{
		// Runs on every regain of focus while the flag is set, so coming back to the app more than
		// once enters ShowThankYou again.
		if (hasFocus && _feedbackGiven)
		{
			ShowThankYou();
		}
	}
}
