/*
 * Runs the review request in phases. First comes a question with yes, no and later. Next comes a
 * prompt to write a review or send feedback email. Last comes a thank-you, shown once the app
 * regains focus after either was opened. Each phase hides the previous elements, staggers the new
 * ones in, and blocks pointer input and resets focus until they appear. Leaving goes to a back
 * scene chosen from AppState.
 */
#region Using Directives

using FenteTor.UI;
using UnityEngine;

#endregion

public class RateForRewardScene : SceneManagerBase
{
	#region Serialized Variables

	[Header("Texts")]
	[SerializeField]
	private GameObject _rewardTitle = null;

	[SerializeField]
	private MenuElementDecipher _rewardTitleDecypher = null;

	[SerializeField]
	private S2D_SHB_FadeInOut _rewardQuestionBody = null;

	[SerializeField]
	private S2D_SHB_FadeInOut _rewardPositiveCallToAction = null;

	[SerializeField]
	private S2D_SHB_FadeInOut _rewardNegativeCallToAction = null;

	[SerializeField]
	private GameObject _thankYouTitle = null;

	[SerializeField]
	private MenuElementDecipher _thankYouTitleDecypher = null;

	[SerializeField]
	private S2D_SHB_FadeInOut _thankYouBody = null;

	[Header("Buttons")]
	[SerializeField]
	private S2D_Button _yesButton = null;

	[SerializeField]
	private S2D_Button _noButton = null;

	[SerializeField]
	private S2D_Button _laterButton = null;

	[SerializeField]
	private S2D_Button _giveReviewButton = null;

	[SerializeField]
	private S2D_Button _sendEmailButton = null;

	[SerializeField]
	private S2D_Button _acceptRewardButton = null;
	#endregion

	#region Private Variables

	/// <summary>
	/// Set only when this visit opened the review page or the email, so regaining focus shows the
	/// thank-you only after such a click.
	/// </summary>
	private bool _feedbackGiven;
	#endregion
	#region Unity Events

	protected override void Start()
	{
		// Everything starts hidden, so only ShowPhaseOne's elements appear.
		HideAll();

		_yesButton.E_ActionTriggered += OnButtonClicked;
		_noButton.E_ActionTriggered += OnButtonClicked;
		_laterButton.E_ActionTriggered += OnButtonClicked;
		_giveReviewButton.E_ActionTriggered += OnButtonClicked;
		_sendEmailButton.E_ActionTriggered += OnButtonClicked;
		_acceptRewardButton.E_ActionTriggered += OnButtonClicked;

		ShowPhaseOne();

		// Read by the lose scene's try-again handler, which then skips the full-version screen
		// once.
		AppState.Instance.reviewJustAskedFor = true;

		base.Start();
	}

	protected override void LoadBackScene(S2D_Clickable clickable)
	{
		// Sets _backSceneName before the base class loads it. The difficulty return picks the free
		// or premium scene by unlock state, and any other value falls back to the start scene.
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
	#endregion

	private void HideAll()
	{
		_rewardTitle.SetActive(false);
		_rewardQuestionBody.HideOnAwake();
		_rewardPositiveCallToAction.HideOnAwake();
		_rewardNegativeCallToAction.HideOnAwake();

		_thankYouTitle.SetActive(false);
		_thankYouBody.HideOnAwake();

		_yesButton.gameObject.SetActive(false);
		_noButton.gameObject.SetActive(false);
		_laterButton.gameObject.SetActive(false);
		_giveReviewButton.gameObject.SetActive(false);
		_sendEmailButton.gameObject.SetActive(false);
		_acceptRewardButton.gameObject.SetActive(false);
	}

	private void ShowPhaseOne()
	{
		// Input stays off for 3, the same as the focus reset, which comes after the last button
		// starts showing at 2.5.
		VirtualPointer.I.DisableInputFor(3f, false);

		_rewardTitle.SetActive(true);
		_rewardTitleDecypher.ApplyTextFromTerm();

		_rewardQuestionBody.Show(1f, false, 0.5f);

		_yesButton.Show(1.5f);
		_noButton.Show(2f);
		_laterButton.Show(2.5f);

		FocusNavigationManager.I.ResetFocusSituation(3f, true);
	}

	private void ShowPhaseTwoPositive()
	{
		VirtualPointer.I.DisableInputFor(1f, false);

		_rewardQuestionBody.Hide(true, 0f, false, 0.3f);

		_yesButton.Hide(0f, true);
		_noButton.Hide(0f, true);
		_laterButton.Hide(0f, true);

		_rewardPositiveCallToAction.Show(0.5f, false, 0.5f);

		_giveReviewButton.Show(1f);

		FocusNavigationManager.I.ResetFocusSituation(1f, true);
	}

	private void ShowPhaseTwoNegative()
	{
		VirtualPointer.I.DisableInputFor(1f, false);

		_rewardQuestionBody.Hide(true, 0f, false, 0.3f);

		_yesButton.Hide(0f, true);
		_noButton.Hide(0f, true);
		_laterButton.Hide(0f, true);

		_rewardNegativeCallToAction.Show(0.5f, false, 0.5f);

		_sendEmailButton.Show(1f);

		FocusNavigationManager.I.ResetFocusSituation(1f, true);
	}

	private void ShowThankYou()
	{
		VirtualPointer.I.DisableInputFor(3f, false);

		_rewardTitle.SetActive(false);
		_rewardPositiveCallToAction.HideOnAwake();
		_rewardNegativeCallToAction.HideOnAwake();

		_sendEmailButton.Hide(0f, true);
		_giveReviewButton.Hide(0f, true);

		_thankYouTitle.gameObject.SetActive(true);
		_thankYouTitleDecypher.ApplyTextFromTerm();

		_thankYouBody.Show(1f, false, 0.5f);

		_acceptRewardButton.Show(2f);

		FocusNavigationManager.I.ResetFocusSituation(2.5f, true);
	}

	private void OnButtonClicked(S2D_Clickable clicked)
	{
		// All six buttons share this handler, which branches on which field sent the click. Later
		// and accept-reward both leave through LoadBackScene.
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
			_feedbackGiven = true;
			// The reward flag is stored before the external page opens, so it is set even if the
			// user never completes the review.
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

	private void UnlockReward()
	{
		PersistentData.SetBool("wasReviewed", true);
	}

	private void OpenEmailFeedback()
	{
		// The subject carries game version, platform and device model; both parts are escaped for
		// the mailto URL.
		string subject = EscapeURLForMail(string.Format("Them Bombs feedback (game version: {0}, platform: {1}, device: {2}) ", Application.version, Platform.Current, SystemInfo.deviceModel));
		string body = EscapeURLForMail(string.Empty);
		string mailtoString = "mailto:feedback@studio.example?subject=" + subject + "&body=" + body;
		Application.OpenURL(mailtoString);
	}

	private string EscapeURLForMail(string url)
	{
		// The escape helper writes spaces as '+', while mailto URLs expect %20, so 'a b' becomes
		// 'a+b' and then 'a%20b'. A '+' in the input is already percent-encoded, so only spaces
		// change.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		// Fires when the user returns from the browser or mail app. Both the persistent flag and
		// this visit's flag must be set.
		if (hasFocus && PersistentData.GetBool("wasReviewed") && _feedbackGiven)
		{
			ShowThankYou();
		}
	}
}
