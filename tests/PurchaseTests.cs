/*
 * Drives the full-version offer scene, its sale badge on the start menu, the purchase flow and the
 * restore call through the test host. Each test opens a scene after the intro and moves it on with
 * taps and timed runs. It then reads the scenes' private fields by name through Host.Get, and
 * checks the analytics log, persistent flags and unlock state. A purchase comes back declined
 * unless StandInStore.PayPurchases is set, which is the path the first test takes.
 */
using System.Linq;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// J25 full-version offer and purchase (01i_AboutFull), J26 restore.
public class PurchaseTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the host reset and scene registration run
    /// before every test and nothing carries over from the one before.
    /// </summary>
    public PurchaseTests()
    {
        Host.Reset();
        GameScenes.Register();
    }

    // The app starts in the intro, where the store and sound managers live on; then the scene opens.
    static void Open(string scene)
    {
        // Takes two frames in the intro, one more than PlayerSteps.AfterIntro, and a frame after
        // the switch, so the opened scene's objects can be found as soon as Open returns.
        Host.Start(GameScenes.Intro);
        Host.Step(2);
        Host.Start(scene);
        Host.Step();
    }

    /// <summary>
    /// Looked up again on each use, so it finds the button in whichever scene is loaded at that
    /// moment.
    /// </summary>
    static BuyFullVersion BuyButton { get { return Object.FindObjectOfType<BuyFullVersion>(); } }

    static void TapBack()
    {
        // Taps the scene's private back button found by field name; the half-second run lets the
        // scene change finish before a caller reads Host.ActiveScene.
        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<AboutFullScene>(), "_backButton").gameObject);
        Host.Run(0.5f);
    }

    /// <summary>
    /// Reads one of the buy button's texts by field name: "_myMainLabel" holds its state,
    /// "_errorLabel" the store's reason.
    /// </summary>
    static string Label(string field) { return Host.Get<TextMeshProUGUI>(BuyButton, field).text; }

    [Fact]
    public void OfferShowsTheStorePriceAndADeclinedPurchaseShowsTheErrorAndLeavesTheGameLocked()
    {
        // Back from the offer opens the scene this field names, as the last step of this test
        // checks.
        AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
        Open("01i_AboutFull");
        // Five seconds pass so the price label and the fullProposed flag are set before the
        // asserts read them.
        Host.Run(5f);

        AboutFullScene about = Object.FindObjectOfType<AboutFullScene>();
        Assert.True(Host.Logged("Analytics.CustomEvent fullVersionInfoOpened"));
        Assert.True(PersistentData.GetBool("fullProposed", false));
        Assert.Equal("$5.99", Host.Get<TextMeshProUGUI>(about, "_shortPricePriceLabel").text);
        // With no promotion running the container with the list price and discount stays off, and
        // only the short price shows.
        Assert.False(Host.Get<CanvasGroup>(about, "_fullPriceContainer").gameObject.activeSelf);

        Host.Tap(BuyButton.gameObject);
        Host.Run(0.5f);

        Assert.True(Host.Logged("Analytics.CustomEvent purchaseButtonClicked"));
        // A declined payment puts the button into its error state, with the store's reason in the
        // second label.
        Assert.Equal("AboutFull/Error", Label("_myMainLabel"));
        Assert.Equal("Purchase failed. Reason: PaymentDeclined", Label("_errorLabel"));
        // The game stays the unreviewed demo with 3 modules, against 12 after a paid purchase in
        // the third test.
        Assert.Equal(GameUnlockType.FreeNoReview, AppModel.Instance.GameUnlockState());
        Assert.Equal(3, ModuleDefinitions.ModuleListForVersionState(false).Count);

        TapBack();
        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    [Fact]
    public void APromotionShowsTheListPriceAndItsReasonAndTheMenuShowsTheSaleBadge()
    {
        // The promo settings are served only inside this using block; disposing it clears the
        // setting, so later tests see no sale.
        using (new RemoteSettingsFile("""{ "PROMO_IS_ENABLED": true, "PROMO_PERCENTAGE_OFF_VALUE": 40, "PROMO_REASON_TEXT": "SUMMER SALE", "PROMO_EXPIRE_INFO_TEXT": "Two days left" }"""))
        {
            AppState.Instance.fullInfoBackScene = FullInfoBackScene.StartScene;
            Open("01i_AboutFull");
            Host.Run(5f);

            AboutFullScene about = Object.FindObjectOfType<AboutFullScene>();
            Assert.True(Host.Get<CanvasGroup>(about, "_fullPriceContainer").gameObject.activeSelf);
            // The store's $5.99 shows as the price after the discount and $9.99 as the price
            // before it. The reason and expiry texts are the settings' strings unchanged.
            Assert.Equal(new[] { "$5.99", "$9.99", "— 40%", "SUMMER SALE", "Two days left" }, new[] { "_fullPricePostDiscountPriceLabel", "_fullPricePreDiscountPriceLabel",
                "_fullPriceDiscountValueLabel", "_fullPricePromoReasonLabel", "_fullPricePromoExpieryLabel" }.Select(label => Host.Get<TextMeshProUGUI>(about, label).text));

            TapBack();
            FullVersionSaleInfo badge = Object.FindObjectOfType<FullVersionSaleInfo>();
            // On the start menu the badge writes the percentage with rich-text size tags around
            // the number and the percent sign.
            Assert.Equal("-<size=120%>40</size><size=80%>%</size>", Host.Get<TextMeshProUGUI>(badge, "_label").text);
            Host.Run(1.5f);
            // After 1.5 seconds the badge's animator has recorded "show".
            Assert.Contains("show", Host.AnimatorHistory(Host.Get<Animator>(badge, "_animator")));
        }
    }

    [Fact]
    public void PaidPurchaseUnlocksTheFullGameThroughProcessPurchaseAndGoesToTheStart()
    {
        Open("01i_AboutFull");
        Host.Run(5f);
        // Set only after the offer has loaded and before the tap, so the next purchase is the one
        // that gets paid.
        StandInStore.PayPurchases = true;

        Host.Tap(BuyButton.gameObject);
        Host.Run(0.5f);

        Assert.Equal("AboutFull/Success", Label("_myMainLabel"));
        Assert.True(Host.Logged("Analytics.CustomEvent fullGameInAppPurchased"));
        Assert.Equal(GameUnlockType.FullUnlocked, AppModel.Instance.GameUnlockState());
        // Unlocking changes the module list from 3 to 12 entries.
        Assert.Equal(12, ModuleDefinitions.ModuleListForVersionState(false).Count);
        // The success state holds for a while; the scene then moves to the start menu with no tap.
        Host.Run(3f);
        Assert.Equal("01a_Start", Host.ActiveScene);
    }

    [Fact]
    public void BackFromAnOfferOpenedByADifficultyOrARetryGoesBackThere()
    {
        Open("01i_AboutFull");
        // Each pair is a back target and the scene Back must open for it; the offer is reopened
        // for each pair.
        foreach (var (back, scene) in new[] { (FullInfoBackScene.DifficultyScene, "01c_DifficultySelect_F2P"), (FullInfoBackScene.LoadingScene, "01h_LoadingScene") })
        {
            AppState.Instance.fullInfoBackScene = back;
            Host.Start("01i_AboutFull");
            // A single frame is enough here because no price label is read before Back is tapped.
            Host.Step();

            TapBack();

            Assert.Equal(scene, Host.ActiveScene);
        }
    }

    [Fact]
    public void RestoreGroupStaysHiddenHereAndARestoreReportsThatThisPlatformCannot()
    {
        // The settings scene as far as its restore group: a language picker that starts first, and the
        // restore button in the group.
        Host.RegisterScene("01b_Settings", 4, new[] { typeof(LanguagePicker), typeof(SettingsScene) }, () =>
        {
            // The scene is built with only the parts the restore path needs: a text component on
            // the picker's decipher object, and a RestoreButton child under the restore group.
            SettingsScene settings = Object.FindObjectOfType<SettingsScene>();
            Host.Get<MenuElementDecipher>(Object.FindObjectOfType<LanguagePicker>(), "_languageNameDecipher").gameObject.AddComponent<TextMeshProUGUI>();
            Host.Child(Host.Get<GameObject>(settings, "_restoreGroup"), "RestoreButton", typeof(BoxCollider2D), typeof(S2D_Button), typeof(RestorePurchaseButton));
        });
        Open("01b_Settings");
        PurchaseTransactionState result = null;
        IAP_Relay.TransactionResult heard = state => result = state;
        // The handler keeps the reported state. It is removed right after RestorePurchases, so the
        // result must be reported before that call returns, and no later test can trigger it.
        IAP_Relay.E_TransactionProcessingEnded += heard;

        // On this platform the restore group stays hidden, though its button exists.
        Assert.False(Host.Get<GameObject>(Object.FindObjectOfType<SettingsScene>(), "_restoreGroup").activeSelf);
        IAP_Relay.RestorePurchases();
        IAP_Relay.E_TransactionProcessingEnded -= heard;

        Assert.Equal(TransactionStateType.Failed, result.StateType);
        Assert.Equal("Restoring purchases not supported on this platform", result.UserFriendlyMessage);
    }
}
