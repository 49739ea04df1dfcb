// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security, UnityEngine.Store). It is not the real library
// and no store is reached: it is a billing stand-in that answers unpaid. Initialize succeeds with the
// products the builder holds (5.99 USD each); a purchase is declined unless a test's own call has set
// StandInStore.PayPurchases; a restore restores nothing; CrossPlatformValidator refuses every receipt; the
// receipt-key classes (*Tangle) hold no data. Answers come in the next frame, as from a store.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    // Test hook: false (declined) unless a test sets it.
    public static class StandInStore
    {
        public static bool PayPurchases;
    }

    public enum AppStore
    {
        NotSpecified,
        GooglePlay,
        SamsungApps,
        CloudMoolah,
        XiaomiMiPay
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public enum ProductType
    {
        /// <summary>
        /// Only NonConsumable is declared; Unity IAP also has Consumable and Subscription.
        /// </summary>
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>
        /// Unity IAP also has Pending, which keeps a transaction open; here the answer from
        /// ProcessPurchase is never read.
        /// </summary>
        Complete
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonApps";
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        /// <summary>
        /// This stays NotSpecified because nothing here sets it, whereas Unity IAP reports the
        /// store the build targets.
        /// </summary>
        public AppStore appStore { get; private set; }

        public static StandardPurchasingModule Instance()
        {
            // Each call gives a new module, while Unity IAP's Instance gives back one shared
            // module.
            return new StandardPurchasingModule();
        }
    }

    // Store name -> store-specific product id.
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _ids[store] = id;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _ids.GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get; private set; }

        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
            enabled = true;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        internal ProductMetadata(string title)
        {
            localizedTitle = title;
            localizedDescription = string.Empty;
            localizedPrice = 5.99m;
            isoCurrencyCode = "USD";
            localizedPriceString = "$5.99";
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
            // Every product is offered for sale, whereas in Unity IAP the store decides this for
            // each product.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id || p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreConfiguration
    {
    }

    public interface IAmazonConfiguration : IStoreConfiguration
    {
        void WriteSandboxJSON(HashSet<ProductDefinition> products);
    }

    public class ConfigurationBuilder
    {
        public HashSet<ProductDefinition> products { get; private set; }

        private ConfigurationBuilder()
        {
            products = new HashSet<ProductDefinition>();
        }

        /// <summary>
        /// The module is ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The stand-in's store is none of those named in storeIDs, so the general id is the store id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)new StandInExtensions();
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface ISamsungAppsExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IMicrosoftExtensions : IStoreExtension
    {
        void RestoreTransactions();
    }

    public interface IMoolahExtension : IStoreExtension
    {
    }

    public interface IUnityChannelExtensions : IStoreExtension
    {
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition));
            }
            Debug.Log("UnityPurchasing Initialize: " + products.Count + " product(s)");
            StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products.ToArray()));
            // OnInitializeFailed is never called, even when the builder holds no products; Unity
            // IAP reports NoProductsAvailable when the store offers none of them.
            StandInStoreRunner.Later(() => listener.OnInitialized(controller, new StandInExtensions()));
        }
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener _listener;

        public ProductCollection products { get; private set; }

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            bool pay = StandInStore.PayPurchases;
            Debug.Log("UnityPurchasing InitiatePurchase " + product.definition.id + ": " + (pay ? "paid" : "declined"));
            if (!pay)
            {
                StandInStoreRunner.Later(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            product.transactionID = Guid.NewGuid().ToString();
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            StandInStoreRunner.Later(() => _listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }
    }

    // One object serves every store extension and configuration: a store with no purchases on record.
    internal class StandInExtensions : IExtensionProvider, IAppleExtensions, ISamsungAppsExtensions, IMicrosoftExtensions,
        IMoolahExtension, IUnityChannelExtensions, IAmazonConfiguration
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("UnityPurchasing RestoreTransactions: nothing to restore");
            StandInStoreRunner.Later(() => callback(true));
        }

        public void RestoreTransactions()
        {
            Debug.Log("UnityPurchasing RestoreTransactions: nothing to restore");
        }

        /// <summary>
        /// The callback is dropped and never called, whereas the Apple store calls it when a
        /// purchase is deferred, such as one waiting for a parent's approval.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        public void WriteSandboxJSON(HashSet<ProductDefinition> products)
        {
            Debug.Log("UnityPurchasing WriteSandboxJSON: " + products.Count + " product(s), nothing written");
        }
    }

    // Hidden runner that hands the store's answers back in the next frame's Update.
    internal class StandInStoreRunner : MonoBehaviour
    {
        private static StandInStoreRunner _instance;
        private List<Action> _pending = new List<Action>();

        public static void Later(Action answer)
        {
            if (_instance == null)
            {
                GameObject runner = new GameObject("UnityPurchasing");
                DontDestroyOnLoad(runner);
                _instance = runner.AddComponent<StandInStoreRunner>();
            }
            _instance._pending.Add(answer);
        }

        void Update()
        {
            List<Action> answers = _pending;
            _pending = new List<Action>();
            foreach (Action answer in answers)
            {
                answer();
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public int purchaseState { get; private set; }
        public string purchaseToken { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public string originalTransactionIdentifier { get; private set; }
        public int quantity { get; private set; }
    }

    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
    }

    // Refuses every receipt: there are no store keys here to check one with.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Debug.Log("CrossPlatformValidator Validate: refused");
            throw new IAPSecurityException("The stand-in store validates no receipt");
        }
    }

    // The store's receipt-key classes: empty here.
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class UnityChannelTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}

namespace UnityEngine.Store
{
    public class UserInfo
    {
    }

    public interface ILoginListener
    {
        void OnInitialized();
        void OnInitializeFailed(string message);
        void OnLogin(UserInfo userInfo);
        void OnLoginFailed(string message);
    }
}
