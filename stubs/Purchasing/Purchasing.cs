// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service with no real store.
// A purchase the game starts answers unpaid (OnPurchaseFailed, PaymentDeclined). Only a test's own
// StubStore.CompletePurchase call completes a purchase; nothing in the stand-in, a setting or a start does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed are ignored here.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Exists(p => p.id == id)) products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase, hasReceipt;
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers synchronously, before this call returns, unlike Unity IAP, which calls the
        /// listener back asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { StubStore.Initialize(listener, builder); }
    }

    class StubStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }
        /// <summary>
        /// Every purchase fails at once with PaymentDeclined here, unlike Unity IAP, which hands it
        /// to the store and answers later.
        /// </summary>
        public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }
        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }
        /// <summary>
        /// Reports success at once without restoring anything, unlike the Apple extension, which
        /// queries the App Store.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { callback(true); }
    }

    /// <summary>Test-only control of the billing stand-in.</summary>
    public static class StubStore
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static readonly Dictionary<string, bool> receipts = new Dictionary<string, bool>();
        static InitializationFailureReason? failInit;
        static StubStoreController controller;

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (failInit.HasValue)
            {
                InitializationFailureReason reason = failInit.Value;
                failInit = null;
                listener.OnInitializeFailed(reason);
                return;
            }
            // Every product is marked available and priced from SetPrice or a fixed default
            // string, rather than from store metadata as in Unity IAP.
            List<Product> all = builder.products.ConvertAll(d => new Product(d, new ProductMetadata(prices.TryGetValue(d.id, out string price) ? price : "$0.99"))
            {
                availableToPurchase = true,
                hasReceipt = receipts.TryGetValue(d.id, out bool receipt) && receipt
            });
            controller = new StubStoreController { listener = listener, products = new ProductCollection(all) };
            listener.OnInitialized(controller, controller);
        }

        /// <summary>Completes a purchase as if paid: calls the listener's ProcessPurchase and returns its result.</summary>
        public static PurchaseProcessingResult CompletePurchase(string id)
        {
            Product product = controller.products.WithID(id);
            if (product.definition.type != ProductType.Consumable) product.hasReceipt = true;
            return controller.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>The next Initialize calls OnInitializeFailed(reason) instead of OnInitialized.</summary>
        public static void FailInit(InitializationFailureReason reason) { failInit = reason; }
        /// <summary>Price string for a product at the next Initialize.</summary>
        public static void SetPrice(string id, string price) { prices[id] = price; }
        /// <summary>Receipt state for a product at the next Initialize.</summary>
        public static void SetReceipt(string id, bool hasReceipt) { receipts[id] = hasReceipt; }

        public static void Reset()
        {
            prices.Clear();
            receipts.Clear();
            failInit = null;
            controller = null;
        }
    }
}
