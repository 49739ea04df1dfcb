/*
 * Runs the app's in-app purchase flow for one non-consumable full-unlock product through Unity
 * IAP, as a singleton that survives scene loads. Awake calls InitalizePurchasing, which registers
 * the product under its per-store identifiers and hands this object to UnityPurchasing as the
 * store listener. Unity IAP then calls OnInitialized or OnInitializeFailed, and after a purchase
 * starts it calls ProcessPurchase or OnPurchaseFailed. Each outcome is passed on through
 * IAP_Relay's static events rather than returned to the caller. m_PurchaseInProgress is shared
 * between BuyProductID and those callbacks so that only one purchase is pending at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityStore = UnityEngine.Store;


public class IAP_Manager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Singleton reference, assigned by the first instance to reach Awake on a platform that
    /// supports IAP.
    /// </summary>
    public static IAP_Manager Instance;
    /// <summary>
    /// Non-null only after Unity IAP calls OnInitialized; IsInitialized and every price, purchase
    /// and restore path depend on it.
    /// </summary>
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    private IMoolahExtension m_MoolahExtensions;
    private ISamsungAppsExtensions m_SamsungExtensions;
    private IMicrosoftExtensions m_MicrosoftExtensions;
    private IUnityChannelExtensions m_UnityChannelExtensions;
    /// <summary>
    /// These store flags are set in InitalizePurchasing, and each is true only on an Android
    /// runtime whose purchasing module targets that store.
    /// </summary>
    private bool m_IsGooglePlayStoreSelected;
    private bool m_IsSamsungAppsStoreSelected;
    private bool m_IsCloudMoolahStoreSelected;
    private bool m_IsUnityChannelSelected;
    /// <summary>
    /// The last transaction ID and receipt, captured in ProcessPurchase before validation, so they
    /// are kept even for a rejected purchase.
    /// </summary>
    private string m_LastTransationID;
    private string m_LastReceipt;
    private string m_CloudMoolahUserName;
    private UnityChannelLoginHandler unityChannelLoginHandler;
    private bool m_FetchReceiptPayloadOnPurchase;
    /// <summary>
    /// Set just before a purchase is started and cleared by ProcessPurchase or OnPurchaseFailed,
    /// which blocks a second purchase while one is pending.
    /// </summary>
    private bool m_PurchaseInProgress;
    private Selectable m_InteractableSelectable; 
    /// <summary>
    /// Built in InitalizePurchasing from the store tangle data and the app identifier;
    /// ProcessPurchase uses it to check receipts.
    /// </summary>
    private CrossPlatformValidator validator;

    // General product identifier for the full unlock product. It is mapped below to the
    // store-specific identifiers.
    public static string generalProductID = "fullUnlockNonConsumable";

    // Apple App Store-specific product identifier for the full unlock product.
    private static string appleiOSproductID = "com.teltalix.ThemBombs.FullGameUnlock";

    // Google Play Store-specific product identifier for the full unlock product.
    private static string googlePlayProductID = "com.teltalix.thembombs.fullunlockgoogleplay";

    /// <summary>
    /// Amazon Appstore identifier for the same full unlock product, registered under
    /// AmazonApps.Name in InitalizePurchasing.
    /// </summary>
    private static string amazonAppsProductID = "com.teltalix.thembombs.fullunlockamazonapps";


    #region Initializations, Element States, Processing,  Init Failures and Callbacks

    /// <summary>
    /// Error payload for the Unity Channel store. It is marked Serializable so Unity serialization
    /// can fill its public fields.
    /// </summary>
    [Serializable]
    public class UnityChannelPurchaseError
    {
        public string error;
        public UnityChannelPurchaseInfo purchaseInfo;
    }

    /// <summary>
    /// Order details nested inside UnityChannelPurchaseError.
    /// </summary>
    [Serializable]
    public class UnityChannelPurchaseInfo
    {
        public string productCode;
        public string gameOrderId;
        public string orderQueryToken;
    }

    /// <summary>
    /// Keeps one persistent instance and starts purchasing only when the game is not already fully
    /// unlocked.
    /// </summary>
    public void Awake()
    {
        //If this platform does not support IAP - cancel whole instance
        if (!IAP_Relay.IAP_Supported)
        {
            // On platforms where IAP_Relay.IAP_Supported is false, the whole GameObject is
            // removed, so Instance stays null and every IAP_Relay call falls back to its defaults.
            Destroy(gameObject);
            return;
        }

        //managing singleton instance
        if (Instance == null)
        {
            Instance = this;
            // The instance is kept across scene loads, so Unity IAP callbacks still have a live
            // listener after the scene changes.
            DontDestroyOnLoad(this.gameObject);

            //if user hasnt ownned the game so far, init IAP manager
            if (AppModel.Instance.GameUnlockState() != GameUnlockType.FullUnlocked)
            {
                // Owners of the full game skip initialization here, so IsInitialized stays false
                // unless IAP_Relay.InitializeIAP calls this method later.
                InitalizePurchasing(); 
            }
        }
        else
        {
            if (Instance != this)
            {
                // Copies created when a later scene loads are destroyed so that the first instance
                // remains the only listener.
                Destroy(this.gameObject);
            }
        }
    }

    public bool IsInitialized
    {
        get
        {
            return m_Controller != null;
        }
    }

    /// <summary>
    /// Sets up the product catalog, the receipt validator and the store flags, then starts
    /// asynchronous initialization, whose result arrives in OnInitialized or OnInitializeFailed.
    /// </summary>
    public void InitalizePurchasing()
    {
        StandardPurchasingModule storeModule = StandardPurchasingModule.Instance();
        // The fake-store UI mode only affects the simulated store Unity IAP uses where no real
        // store is available, such as the editor.
        storeModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(storeModule);

        // Both checks must pass. For example, an Android build whose module targets GooglePlay
        // sets the flag to true, while the same module running in the editor leaves it false.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && storeModule.appStore == AppStore.GooglePlay;
        m_IsCloudMoolahStoreSelected = Application.platform == RuntimePlatform.Android && storeModule.appStore == AppStore.CloudMoolah;
        m_IsUnityChannelSelected = Application.platform == RuntimePlatform.Android && storeModule.appStore == AppStore.XiaomiMiPay;

        // Add a product to sell / restore by way of its identifier, associating the general for grouping
        // and the store-specific identifier with that product.
        builder.AddProduct(generalProductID, ProductType.NonConsumable, new IDs()
            {
                {appleiOSproductID, AppleAppStore.Name}, 
                {googlePlayProductID, GooglePlay.Name},
                {amazonAppsProductID,AmazonApps.Name}
            }
        );

        //Amazon sandbox configuration
        if (Debug.isDebugBuild)
        {
            // The Amazon sandbox catalog is written only in debug builds, so release builds use
            // the live Amazon store.
            builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);
        }
        m_IsSamsungAppsStoreSelected = Application.platform == RuntimePlatform.Android && storeModule.appStore == AppStore.SamsungApps;

        var appId = Application.identifier;
        // Receipts are checked against the tangle data and this app identifier, so receipts issued
        // for a different app identifier fail Validate.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityChannelTangle.Data(),
            appId);

        // Initialization is wrapped in an action and runs only when the Xiaomi store is not
        // selected. With that store selected, Initialize is not called here and IsInitialized
        // stays false.
        Action initializePurchasingAction = () =>
        {
            UnityPurchasing.Initialize(this, builder);
        };

        if (!m_IsUnityChannelSelected)
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: Initializing Unity IAP...");
            initializePurchasingAction();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // The controller is stored before the init result is relayed, so listeners that react to
        // the event already see IsInitialized as true and can read prices.
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
        m_MoolahExtensions = extensions.GetExtension<IMoolahExtension>();
        m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions>();
        m_UnityChannelExtensions = extensions.GetExtension<IUnityChannelExtensions>();

        // Apple "Ask to Buy" purchases that wait for approval are routed to OnDeferred instead of
        // ProcessPurchase.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        //relay in callback
        IAP_Relay.RelayInitResult(true);

        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: Unity IAP Initialized. Available products: ");
        // Lists only products that are available to purchase, and only when logging is enabled.
        foreach (var product in controller.products.all)
        {
            if (product.availableToPurchase && Logging.IsEnabled)
                Debug.Log(string.Join(" - ", new[]{"PRODUCT: ",product.metadata.localizedTitle,product.metadata.localizedDescription,product.metadata.isoCurrencyCode,product.metadata.localizedPrice.ToString(),product.metadata.localizedPriceString,product.transactionID,product.receipt }));
        }
    }

    /// <summary>
    /// Public entry used by IAP_Relay.BuyFullGameUnlock. It always buys the general full-unlock
    /// product.
    /// </summary>
    public void BuyNonConsumable()
    {
        BuyProductID(generalProductID);
    }

    /// <summary>
    /// Starts an asynchronous purchase. Every early exit relays a Failed state, so the UI always
    /// receives some result.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized)
        {
            // A second buy request during a pending purchase is rejected without touching the
            // store.
            if (m_PurchaseInProgress)
            {
                IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Please wait... previous transaction still pending"));
                return;
            }

            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_Controller.products.WithID(productId);
            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // The flag is set before InitiatePurchase so that a repeated request is already
                // blocked while the store works on this one.
                m_PurchaseInProgress = true;
                m_Controller.InitiatePurchase(product);
                if (Logging.IsEnabled)
                    Debug.Log(String.Format("IAP_MANAGER: Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
            }
            // Otherwise ...
            else
            {
                // A missing product or one the store marks unavailable fails at once, and the
                // in-progress flag is left unset.
                IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Cannot find product with this id: " + productId));
                // ... report the product look-up failure situation  
                if (Logging.IsEnabled)
                    Debug.Log("IAP_MANAGER: Buing product failed - either product is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGAER: Buing product failed - purchasing module not initialized.");
            // Before OnInitialized has run, the buy request fails with a network hint.
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Cannot initalize purchasing module. Check your network connection"));
        }
    }

    /// <summary>
    /// Returns the store's localized price text for the full-unlock product, or an empty string
    /// before initialization.
    /// </summary>
    public string NonConsumablePrice()
    {
        string tPrice = String.Empty;
        if (IsInitialized)
        {
			tPrice = m_Controller.products.WithID(generalProductID).metadata.localizedPriceString;
            if (Logging.IsEnabled)
			    Debug.Log("IAP_MANAGER: Price fetched. IAP is initialized. Price is: " + tPrice);
        }
        else
        {
			tPrice = String.Empty;
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: Price fetched. IAP is not initiated. Setting price to empty string");
        }
        return tPrice;
    }
	
	/// <summary>
	/// Returns the numeric localized price. It uses 5.99 as a fallback until the store is
	/// initialized, matching IAP_Relay's fallback.
	/// </summary>
	public Decimal NonConsumablePriceDecimal()
	{
		Decimal price = 5.99m;
		if (IsInitialized)
		{
			price = m_Controller.products.WithID(generalProductID).metadata.localizedPrice;
            if (Logging.IsEnabled)
			    Debug.Log("IAP_MANAGER: Price fetched. IAP is initialized. Price is: " + price);
		}
        else
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: Price fetched. IAP is not initiated. Setting price to 4.99");
        }
		return price;
	}

    public string CurrencyCode()
    {
        // USD is returned until the store reports the real code.
        string tCode = "USD";
        if (IsInitialized)
        {
            // The store code is upper-cased, so "eur" becomes "EUR".
            tCode = m_Controller.products.WithID(generalProductID).metadata.isoCurrencyCode.ToUpper();
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: Currency code fetched. IAP is initialized. Code is: " + tCode);
        }
        else
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: IAP is not initiated. Currency code set to USD");
        }
        return tCode;
    }

    //Event when within payment flow user has clicked buy button
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: Purchase completed for product: " + args.purchasedProduct.definition.id);
        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: Receipt for purchased product: " + args.purchasedProduct.receipt);

        // Called by Unity IAP for each delivered purchase, including ones delivered again at
        // startup. The transaction and receipt are recorded before any check.
        m_LastTransationID = args.purchasedProduct.transactionID;
        m_LastReceipt = args.purchasedProduct.receipt;

        // The flag is cleared on entry, so a new purchase can start whatever the validation
        // outcome.
        m_PurchaseInProgress = false;
        // Defaults to valid. Stores not listed in the condition below skip receipt validation and
        // keep this true.
        bool purchaseIsValid = true;
        //Validating receipt
        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: Validating receipt");

        // Receipts are validated only for Google Play, for Unity Channel when receipt fetching is
        // on, and on iOS, macOS and tvOS.
        if (m_IsGooglePlayStoreSelected ||
        (m_IsUnityChannelSelected && m_FetchReceiptPayloadOnPurchase) ||
        Application.platform == RuntimePlatform.IPhonePlayer ||
        Application.platform == RuntimePlatform.OSXPlayer ||
        Application.platform == RuntimePlatform.tvOS) 
        {
            try {
                // Validate throws IAPSecurityException for a receipt that fails its checks;
                // otherwise it returns the parsed receipts that are walked below.
                var result = validator.Validate(args.purchasedProduct.receipt);
                if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt is valid. Contents follows...");
                foreach (IPurchaseReceipt productReceipt in result) {
                    if (Logging.IsEnabled) Debug.Log(productReceipt.productID);
                    if (Logging.IsEnabled) Debug.Log(productReceipt.purchaseDate);
                    if (Logging.IsEnabled) Debug.Log(productReceipt.transactionID);
                    // The store-specific casts here and below are used only for logging.
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google) {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: GoogleTransactionID: " + google.transactionID. 
                           ToString() + " / GooglePurchaseState: " + google.purchaseState.ToString() + " / " +
                           "GooglePurchaseToken: " + google.purchaseToken);
                    } else 
                    if  (m_IsGooglePlayStoreSelected) if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: GoogleReceipt is null. Are You sandbox testing?");
                    UnityChannelReceipt unityChannelReceipt = productReceipt as UnityChannelReceipt;
                    if (null != unityChannelReceipt)
                    {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.productID: " + unityChannelReceipt.productID);
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.purchaseDate: " + unityChannelReceipt.purchaseDate);
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: UnityChannel.transactionID: " + unityChannelReceipt.transactionID);
                    }
                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple) {
                        if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: AppleTransactionID: " + apple.originalTransactionIdentifier + " / " +
                            "AppleQuantity: " + apple.quantity.ToString());
                    }

                    // On Google Play, every parsed receipt must carry googlePlayProductID. If any
                    // receipt carries another ID, purchaseIsValid becomes false and the purchase
                    // is rejected.
                    if (m_IsGooglePlayStoreSelected) {
                        //check if productIDs on Recept and android id match (only android).
                        if (productReceipt.productID != googlePlayProductID) {
                            if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt product ID invalid (on Android)");  
                            purchaseIsValid = false;
                        }
                        else if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Receipt product ID is valid (on Android)");
                    }
                }
            } catch (IAPSecurityException securityException) {
                // A failed validation unlocks nothing and returns Complete at once, so the store
                // treats the transaction as finished and no result is relayed from this path.
                if (Logging.IsEnabled) Debug.Log("IAP_MANAGER: Invalid receipt, not unlocking content for reason " + securityException);
                purchaseIsValid = false;
                return PurchaseProcessingResult.Complete;
            }
        }  

        // In the editor, any earlier validation verdict is overridden so that fake-store purchases
        // always unlock.
        if (Platform.IsEditor)
        {
            purchaseIsValid = true;
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: In editor - purchaseIsValid was reset to true");
        }

        // And the purchased product is the first one we defined ...
        if (purchaseIsValid)
        {
            // Compares against the general ID, because definition.id holds the cross-store
            // identifier, not the store-specific one.
            if (String.Equals(args.purchasedProduct.definition.id, generalProductID, StringComparison.Ordinal))
            {
                if (Logging.IsEnabled)
                    Debug.Log(String.Format("IAP_MANAGER: ProcessPurchase PASSED. Product: '{0}' purchased", args.purchasedProduct.definition.id));

                //unlock is marked and sent in cloud
                PrefsManager.SetFullUnlocked(true, "IOwnThisGame");

                //send an event in gameanalyitcs
                GameStats.SendCustomEvent("fullGameInAppPurchased");

                //check if this act marked props as unlocked
                AppModel.Instance.GameUnlockState();                 

                //relay on success
                IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Succesful, String.Empty));
            }
            //...or is wrong one
            else
            {
                if (Logging.IsEnabled)
                    Debug.Log(String.Format("IAP_MANAGER: ProcessPurchase FAILED. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                //relay on failure
                IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed, product not recognized: " + args.purchasedProduct.definition.id));
            }
        }
        //  Or ... the transaction is not valid
        else if (!purchaseIsValid)
        {
            // A rejected receipt relays a failure, and the transaction is still marked Complete
            // below.
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: ProcessPurchase FAILED. Purchase not valid");
            //relay on failure
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed, receipt validation failed"));
        }

        // Every path returns Complete, so the store never delivers this transaction again to be
        // processed later.
        return PurchaseProcessingResult.Complete;
    }

    //on purchase failed
    public void OnPurchaseFailed(Product item, PurchaseFailureReason failureReason)
    {
        // The failure is relayed first and the in-progress flag is cleared afterwards, which lets
        // another purchase start.
        IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Purchase failed. Reason: " + failureReason));
        if (Logging.IsEnabled)
            Debug.Log(String.Format("IAP_MANAGER: Purchase failed for product: {0} | reson: {1}", item.definition.id, failureReason));
        m_PurchaseInProgress = false;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The failure is relayed for every reason; the switch below only chooses a log message,
        // and reasons not listed get only the general message.
        IAP_Relay.RelayInitResult(false);
        if (Logging.IsEnabled)
            Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                if (Logging.IsEnabled)
                    Debug.LogWarning("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ignore this error..
                if (Logging.IsEnabled)
                    Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Ignore this error..
                if (Logging.IsEnabled)
                    Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// Completion callback for the Samsung and Apple restore calls; success maps to Restored and
    /// failure to Failed.
    /// </summary>
    private void OnTransactionsRestored(bool success)
    {
        string anwser = String.Empty;

        if (success)
        {
            anwser = "Transaction Restoration finished with succes";
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Restored, anwser));
        }
        else
        {
            anwser = "Transaction Restoration finished without succes";
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, anwser));
        }
        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: " + anwser);
    }

    private void OnDeferred(Product item)
    {
        // Relays a Deferred state so the UI can show that the purchase is waiting for parent
        // approval instead of success or failure.
        IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Deferred, "Waiting for parent approval"));
        if (Logging.IsEnabled)
            Debug.Log("IAP_MANAGER: Purchase deferred ('Ask to buy') for product: " + item.definition.id);
    }

    private bool NeedRestoreButton()
    {
        // True on iOS, tvOS and Windows Store players, or when the Samsung or CloudMoolah store
        // flag was set by InitalizePurchasing.
        return Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.tvOS ||
                    Application.platform == RuntimePlatform.WSAPlayerX86 ||
                    Application.platform == RuntimePlatform.WSAPlayerX64 ||
                    Application.platform == RuntimePlatform.WSAPlayerARM ||
                    m_IsSamsungAppsStoreSelected || m_IsCloudMoolahStoreSelected;
    }

    /// <summary>
    /// Asks the store to replay earlier purchases. Restored purchases arrive through
    /// ProcessPurchase, which unlocks the game.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized)
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: RestorePurchases FAIL. Not initialized.");
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Restoring Purchases failed - purchasing module not initialized"));
            return;
        }

        // Samsung is checked first because its flag can only be true on an Android runtime, which
        // none of the later branches cover.
        if (m_IsSamsungAppsStoreSelected)
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: RestorePurchases started ...");
            m_SamsungExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.WSAPlayerX86 ||
                    Application.platform == RuntimePlatform.WSAPlayerX64 ||
                    Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: RestorePurchases started ...");
            // No completion callback is passed here, so OnTransactionsRestored does not run for
            // this branch.
            m_MicrosoftExtensions.RestoreTransactions();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
                    Application.platform == RuntimePlatform.OSXPlayer ||
                    Application.platform == RuntimePlatform.tvOS)
        {
            if (Logging.IsEnabled)
                Debug.Log("IAP_MANAGER: RestorePurchases started ...");
            m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        else
        {
            if (Logging.IsEnabled)
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current platform = " + Application.platform);
            // Other platforms, including Google Play Android, fail right away because there is no
            // restore branch for them here.
            IAP_Relay.RelayTransactionResult(new PurchaseTransactionState(TransactionStateType.Failed, "Restoring purchases not supported on this platform"));
        }
    }

    /// <summary>
    /// Forwards each Unity Store login callback to a delegate. All four delegates must be assigned
    /// before the callbacks arrive, because invoking a null delegate throws NullReferenceException.
    /// </summary>
    private class UnityChannelLoginHandler : UnityStore.ILoginListener
    {
        internal Action initializeSucceededAction;
        internal Action<string> initializeFailedAction;
        internal Action<UnityStore.UserInfo> loginSucceededAction;
        internal Action<string> loginFailedAction;

        public void OnInitialized()
        {
            initializeSucceededAction();
        }

        public void OnInitializeFailed(string message)
        {
            initializeFailedAction(message);
        }

        public void OnLogin(UnityStore.UserInfo userInfo)
        {
            loginSucceededAction(userInfo);
        }

        public void OnLoginFailed(string message)
        {
            loginFailedAction(message);
        }
    }


    #endregion

    #region Helpers

    /// <summary>
    /// Logs the ID, store-specific ID, type and enabled state of each product definition. It reads
    /// m_Controller, so it needs an initialized store.
    /// </summary>
    private void LogProductDefinitions() {
        var products = m_Controller.products.all;
        foreach (var product in products) {
            if (Logging.IsEnabled)
                Debug.Log(String.Format("id: {0}\nstore-specific id: {1}\ntype: {2}\nenabled: {3}\n",
                            product.definition.id,
                            product.definition.storeSpecificId,
                            product.definition.type.ToString(),
                            product.definition.enabled ? "enabled" : "disabled"));
        }
    }

    #endregion
}
