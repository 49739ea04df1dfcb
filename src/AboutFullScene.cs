/*
 * Runs the full-version info screen. Start hides both price panels, blanks the feature texts and
 * asks IAP_Relay for store data, then a coroutine reveals four screens and four feature rows with
 * rising-pitch sounds. Once IAP is ready, UpdatePriceLabel fills either the short panel (a plain
 * price or a network error) or the full panel (a promotional discount read from ServerGameConfig).
 * Standalone, stationary console and Nintendo builds skip prices and go straight to the buy
 * button. Other platforms wait in CoR_ShowPriceInfo until a panel is activated, fade it in, then
 * show the buy button; both flows end by resetting focus navigation.
 */
using UnityEngine;

using UnityEngine.UI;
using System.Collections;
using FenteTor.UI;
using TMPro;

public class AboutFullScene : SceneManagerBase {	
	[Header("References")]
	[SerializeField] Animator[] _screenAnimators;
	[SerializeField] FaderUIImage[] _bombIcons;
	[SerializeField] TextMeshProUGUI[] _featureTexts;
	[Space(20)][SerializeField] VerticalLayoutGroup _priceButtonLayoutGroup;
	[SerializeField] Animator _buyButtonAnimator;
	[Space(10)][SerializeField] CanvasGroup _shortPriceContainer;
	[SerializeField] TextMeshProUGUI _shortPricePriceLabel;
	[Space(10)][SerializeField] CanvasGroup _fullPriceContainer;
	[SerializeField] TextMeshProUGUI _fullPricePostDiscountPriceLabel;
	[SerializeField] TextMeshProUGUI _fullPricePreDiscountPriceLabel;
	[SerializeField] TextMeshProUGUI _fullPriceDiscountValueLabel;
	[SerializeField] TextMeshProUGUI _fullPricePromoReasonLabel;
	[SerializeField] TextMeshProUGUI _fullPricePromoExpieryLabel;

	[Header("Setup")]
	[SerializeField] AudioClip _screenShowSound;
	[SerializeField] AudioClip _featureShowSound;
	[SerializeField] AudioClip _buttonShowSound;
	[SerializeField] float _letterShowDelay = 0.03f;
	[SerializeField] float _initialDelay;
	/// <summary>
	/// Read by index in CoR_AnimSequence. Entries 0–3 follow each screen and 4–7 follow each
	/// feature row, and index 7 is waited a second time before the price or button step, so at
	/// least eight entries are needed.
	/// </summary>
	[SerializeField] float[] _delays;

	const string promotionEnabledRemoteKey = "PROMO_IS_ENABLED";
	const string promotionReasonRemoteKey = "PROMO_REASON_TEXT";
	const string promotionExpieryRemoteKey = "PROMO_EXPIRE_INFO_TEXT";
	const string promotionPercentageRemoteKey = "PROMO_PERCENTAGE_OFF_VALUE";
    /// <summary>
    /// Shown in the short price label when IAP is not initialized, or when no panel appears within
    /// about a second.
    /// </summary>
    const string noNetworkError = "Can't get price info\nCheck network connection";
		
	/// <summary>
	/// The zero alpha and deactivation matter because CoR_ShowPriceInfo treats a panel as ready
	/// only once SetShortPriceInfo or SetFullPriceInfo activates it. Debug builds force a
	/// ServerGameConfig update first.
	/// </summary>
	protected override void Start () {
        if (Debug.isDebugBuild)
        {
            ServerGameConfig.ForceUpdate();
        }
        _shortPriceContainer.alpha = 0f;
		_shortPriceContainer.gameObject.SetActive(false);
		_fullPriceContainer.alpha = 0f;
		_fullPriceContainer.gameObject.SetActive(false);
		foreach(var text in _featureTexts) {
			text.maxVisibleCharacters = 0;
		}
		// If IAP is not yet initialized, UpdatePriceLabel waits for the init event and
		// unsubscribes itself when it runs; otherwise it runs immediately.
		if(!IAP_Relay.IsIAP_Initialized) {
			IAP_Relay.E_InitResult += UpdatePriceLabel;
			IAP_Relay.InitializeIAP();
		}
		else {
			UpdatePriceLabel(true);
		}
		StartCoroutine(CoR_AnimSequence());
		base.Start();
	}

    /// <summary>
    /// Removes the handler in case the scene is destroyed before IAP initialization reports back.
    /// </summary>
    void OnDestroy()
    {
        IAP_Relay.E_InitResult -= UpdatePriceLabel;
    }
	
    /// <summary>
    /// Picks the back target from AppState before the base class loads it. The difficulty scene
    /// variant depends on whether the game is fully unlocked, and any other value falls back to the
    /// loading scene.
    /// </summary>
    protected override void LoadBackScene(S2D_Clickable clickable)
    {
        if (AppState.Instance.fullInfoBackScene == FullInfoBackScene.StartScene)
        {
            _backSceneName = "01a_Start";
        }
        else if (AppState.Instance.fullInfoBackScene == FullInfoBackScene.DifficultyScene)
        {
            if(AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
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
            _backSceneName = "01h_LoadingScene";
        }

        base.LoadBackScene(clickable);
    }
		
	IEnumerator CoR_AnimSequence() {
		yield return new WaitForSecondsRealtime(_initialDelay);
        GameStats.SendCustomEvent("fullVersionInfoOpened");
		// Expects at least four entries in _screenAnimators, _bombIcons and _featureTexts. Pitch
		// ranges climb by 0.2 per step, so i = 2 plays between 1.4 and 1.6.
		for (int i = 0; i < 4; i++) {
			_screenAnimators[i].SetTrigger("show");
			float bottomPitchRange = 1f + 0.2f * i;
			SoundManager.Instance.PlayRandomizedSfx(_screenShowSound, bottomPitchRange, bottomPitchRange + 0.2f, true, 0.4f);
			yield return new WaitForSecondsRealtime(_delays[i]);
		}
		// Each text reveal runs as its own coroutine, so rows overlap when a letter-by-letter
		// reveal outlasts the following delay. Feature pitches start lower, at 0.6–0.8 for the
		// first row.
		for (int i = 0; i < 4; i++) {
			_bombIcons[i].FadeIn(0.3f, 1f);
			StartCoroutine(CoR_ShowText(_featureTexts[i]));
			float bottomPitchRange = 0.6f + 0.2f * i;
			SoundManager.Instance.PlayRandomizedSfx(_featureShowSound, bottomPitchRange, bottomPitchRange + 0.2f, true, 0.1f);
			yield return new WaitForSecondsRealtime(_delays[i + 4]);
		}
		// Recorded once every feature row has started showing, before the final delay.
		PersistentData.SetBool("fullProposed", true);
		yield return new WaitForSecondsRealtime(_delays[7]);
        if (Platform.IsStandalone || Platform.IsStationaryConsole || Platform.Current == PlatformType.Nintendo)
		{
			StartCoroutine(CoR_ShowBuyButton());
			SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(3f, true);
		}
		else
		{
			StartCoroutine(CoR_ShowPriceInfo());
		}
	}
	
	/// <summary>
	/// Reveals one character per _letterShowDelay by raising maxVisibleCharacters up to the text
	/// length; an empty text finishes at once. It waits in scaled time, unlike the realtime waits
	/// in CoR_AnimSequence.
	/// </summary>
	IEnumerator CoR_ShowText(TextMeshProUGUI label) {
		int maxI = label.text.Length;
		int currentVissible = 0;
		for (int i = 0; i < maxI; i++) {
			currentVissible ++;
			label.maxVisibleCharacters = currentVissible;
			yield return new WaitForSeconds(_letterShowDelay);
		}
	}

	/// <summary>
	/// Decides from IAP_Relay.IsIAP_Initialized rather than from the passed flag. The full panel is
	/// used only when the promo is enabled and a percentage key exists; otherwise the plain store
	/// price goes to the short panel. Platforms without a price display only unsubscribe.
	/// </summary>
	void UpdatePriceLabel(bool initSucces)
	{
        if (Platform.IsStandalone || Platform.IsStationaryConsole || Platform.Current == PlatformType.Nintendo)
        {
            IAP_Relay.E_InitResult -= UpdatePriceLabel;
            return;
        }
			
		if(!IAP_Relay.IsIAP_Initialized) {
			SetShortPriceInfo(noNetworkError);
		}
		else if(!ServerGameConfig.HasKey(promotionEnabledRemoteKey) || !ServerGameConfig.GetBool(promotionEnabledRemoteKey, false) || !ServerGameConfig.HasKey(promotionPercentageRemoteKey)
		) {
			string isoCode = IAP_Relay.CurrencyCode;
			decimal price = IAP_Relay.NonConsumablePriceDecimal;
			PriceVO priceVO = new PriceVO(isoCode, price);
			SetShortPriceInfo(priceVO.ToString());
		}
		else {
			SetFullPriceInfo();
		}
		IAP_Relay.E_InitResult -= UpdatePriceLabel;
	}

	/// <summary>
	/// Activating the container is the signal CoR_ShowPriceInfo waits for; its alpha stays 0 until
	/// that coroutine fades it in.
	/// </summary>
	void SetShortPriceInfo(string toSet) {
		_shortPricePriceLabel.text = toSet;
		_shortPriceContainer.gameObject.SetActive(true);
		StartCoroutine(CoR_ResetLayoutGroup());
	}

	void SetFullPriceInfo() {

		string isoCode = IAP_Relay.CurrencyCode;
		decimal price = IAP_Relay.NonConsumablePriceDecimal;
		PriceVO priceVO = new PriceVO(isoCode, price);

		// Values outside 1–99 are logged and replaced by 40, which keeps 1 - discount positive for
		// the division below.
		int discountInt = ServerGameConfig.GetInt(promotionPercentageRemoteKey, 40);
		if(discountInt <= 0 || discountInt >= 100) {
			Debug.LogException(new System.Exception("Discount value cannot be set to: " + discountInt + ". Setting to 40"));
			discountInt = 40;
		}
		decimal discount = discountInt / (decimal) 100;
		// Rebuilds a rounded pre-sale price. For example, 5.99 at 40% gives 5.99 / 0.6 = 9.983,
		// which rounds up to 10 and then becomes 9.99 after subtracting 0.01. For JPY, HUF and TWD
		// the whole number is kept, so 600 at 40% gives 1000.
		decimal preDiscountPrice = price / (1 - discount);
		preDiscountPrice = decimal.Ceiling(preDiscountPrice);
		if(isoCode != "JPY" && isoCode != "HUF" && isoCode != "TWD") {
			preDiscountPrice -= (decimal) 0.01;
		}
        PriceVO preDiscountPriceVO = new PriceVO(isoCode, preDiscountPrice);
		_fullPricePostDiscountPriceLabel.text = priceVO.ToString();
		_fullPricePreDiscountPriceLabel.text = preDiscountPriceVO.ToString();
		_fullPriceDiscountValueLabel.text = "— " + discountInt + "%";

		// The reason and expiry texts come from ServerGameConfig, with built-in English defaults.
		_fullPricePromoReasonLabel.text = ServerGameConfig.GetString(promotionReasonRemoteKey, "CELEBRATION SALE");
		_fullPricePromoExpieryLabel.text = ServerGameConfig.GetString(promotionExpieryRemoteKey, "Limited Time Only");

		_fullPriceContainer.gameObject.SetActive(true);


		StartCoroutine(CoR_ResetLayoutGroup());
	}

	/// <summary>
	/// Disables the layout group while waiting, polling once per frame. After more than one second
	/// with no active panel it puts the network error in the short panel, which ends the loop. If
	/// both panels are active, the short one is the one faded in.
	/// </summary>
	IEnumerator CoR_ShowPriceInfo() {
		_priceButtonLayoutGroup.enabled = false;
		CanvasGroup toShow = _shortPriceContainer;
		float waitTime = 0;
		while (!_shortPriceContainer.gameObject.activeInHierarchy && !_fullPriceContainer.gameObject.activeInHierarchy) {
			yield return null;
			waitTime += Time.deltaTime;
			if(waitTime > 1) {
				SetShortPriceInfo(noNetworkError);
			}
		}
		if(!_shortPriceContainer.gameObject.activeInHierarchy && _fullPriceContainer.gameObject.activeInHierarchy) {
			toShow = _fullPriceContainer;
		}
		yield return new WaitForEndOfFrame();
		_priceButtonLayoutGroup.enabled = true;
		float alpha = 0;
		// Alpha rises by 3 per second, so the fade takes about a third of a second.
		while (alpha < 1) {
			alpha += 3 * Time.deltaTime;
			toShow.alpha = alpha;
			yield return null;
		}
		// The focus reset delay here is 1, against 3 in the path without prices.
		StartCoroutine(CoR_ShowBuyButton());
		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(1, true);
	}

	/// <summary>
	/// Toggling the group across the end of the frame makes it lay out again with the newly
	/// activated container.
	/// </summary>
	IEnumerator CoR_ResetLayoutGroup() {
		_priceButtonLayoutGroup.enabled = false;
		yield return new WaitForEndOfFrame();
		_priceButtonLayoutGroup.enabled = true;
	}

	/// <summary>
	/// After the show trigger and 0.7 realtime seconds, the child BoxCollider2D, if one exists, is
	/// disabled for one frame and then re-enabled.
	/// </summary>
	IEnumerator CoR_ShowBuyButton() {
		_buyButtonAnimator.SetTrigger("show");
		SoundManager.Instance.PlayRandomizedSfx(_buttonShowSound, 0.5f, 0.6f, true, 0.5f);
		yield return new WaitForSecondsRealtime(0.7f);
		var bc = _buyButtonAnimator.GetComponentInChildren<BoxCollider2D>();
		if(bc != null) {
			bc.enabled = false;
		}
		yield return new WaitForEndOfFrame();
		if(bc != null) {
			bc.enabled = true;
		}
	}
}
