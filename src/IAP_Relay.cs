/*
 * Acts as a static front for IAP_Manager. UI code calls its methods to buy, restore or read price
 * and currency, and each call is skipped or replaced with a default when IAP_Manager is missing or
 * not initialized. IAP_Manager reports its results back through RelayInitResult and
 * RelayTransactionResult, which raise static events for subscribers.
 */
using System;
using UnityEngine;

public class IAP_Relay : MonoBehaviour {

	#region Delegates and events

	public delegate void InitializationResult(bool resultSuccess);
	public static event InitializationResult E_InitResult;
	public delegate void TransactionResult(PurchaseTransactionState transactionState);
	public static event TransactionResult E_TransactionProcessingEnded;

	#endregion

	#region properties

	public static bool IAP_Supported
	{
		get
		{
			// IAP is supported only on Android, iOS and AppleTV; IAP_Manager destroys itself
			// elsewhere.
			return Platform.Current == PlatformType.Android || Platform.Current == PlatformType.iOS || Platform.Current == PlatformType.AppleTV;
		}
	}

	public static bool IsIAP_Initialized
	{
		get
		{
			return (IAP_Manager.Instance != null && IAP_Manager.Instance.IsInitialized);
		}
	}

	#endregion
	#region API

	/// <summary>
	/// Needed only when app was loaded with non-IAP user (balloon present from the start), since singleton won't check if full is unlocked
	/// or not until we want to buy it
	/// </summary>
	public static void InitializeIAP () {
		if (IAP_Manager.Instance != null) {
			IAP_Manager.Instance.InitalizePurchasing();
		}
	}

	public static void RelayInitResult(bool initResultSucces) {
		// The events are checked for null because raising an event with no subscribers would
		// throw.
		if (E_InitResult != null) {
			E_InitResult(initResultSucces);
		}
	}

	public static void RelayTransactionResult (PurchaseTransactionState transactionState) {
		if (E_TransactionProcessingEnded != null) {
			E_TransactionProcessingEnded(transactionState);
		}
	}

	public static void BuyFullGameUnlock() {
		// When IAP is not initialized this returns without raising any event, unlike IAP_Manager's
		// own failure relay.
		if (!IsIAP_Initialized) return;
		IAP_Manager.Instance.BuyNonConsumable();
	}

	public static void RestorePurchases() {
		if (!IsIAP_Initialized) return;
		IAP_Manager.Instance.RestorePurchases();
	}

	public static string CurrencyCode
	{
		get {
			string tCode = "USD";
			if(IsIAP_Initialized) {
				tCode = IAP_Manager.Instance.CurrencyCode();
			}
			return tCode;
		}
	}

	public static Decimal NonConsumablePriceDecimal 
	{
		get {
			// Uses the same 5.99 fallback as IAP_Manager.
			Decimal price = 5.99m;
			if (IsIAP_Initialized) {
				price = IAP_Manager.Instance.NonConsumablePriceDecimal();
			}
			return price;
		}
	}

	#endregion
}

/// <summary>
/// Holds an immutable transaction outcome and its message; the message is empty when none is given.
/// </summary>
public class PurchaseTransactionState
 {
 	public TransactionStateType StateType {get; private set;}
 	public string UserFriendlyMessage {get; private set;}

 	public PurchaseTransactionState (TransactionStateType stateType, string userFriendlyMessage = "") {
 		StateType = stateType;
 		UserFriendlyMessage = userFriendlyMessage;
 	}
}
