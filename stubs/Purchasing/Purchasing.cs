// Stand-in for Unity IAP (UnityEngine.Purchasing): the products, the configuration builder, the
// purchasing modules and the listener/controller interfaces the stores call. The store behind them
// is the device's billing service (BillingService.cs), which answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, AppleAppStore }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    // Titles and prices come from the store's catalogue. The stand-in's catalogue has no titles and
    // sells every product it is asked for at the store's first price tier, priced as the US store does.
    public class ProductMetadata
    {
        public string localizedTitle { get; } = string.Empty;
        public string localizedPriceString { get; } = "$0.99";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, whatever the store reports; in Unity IAP it is false for a
        /// product the store did not return or cannot sell.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id || p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreConfiguration { }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class StandardPurchasingModule : IGooglePlayConfiguration
    {
        StandardPurchasingModule(AppStore store) { appStore = store; }
        public AppStore appStore { get; }
        internal string googlePublicKey;

        public static StandardPurchasingModule Instance() => Instance(Application.platform == RuntimePlatform.Android ? AppStore.GooglePlay : AppStore.AppleAppStore);
        public static StandardPurchasingModule Instance(AppStore store) => new StandardPurchasingModule(store);
        public void SetPublicKey(string key) => googlePublicKey = key;
    }

    public class ConfigurationBuilder
    {
        internal readonly StandardPurchasingModule module;
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder(StandardPurchasingModule module) { this.module = module; }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder(module);

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration => (T)(object)module;
    }

    public static class UnityPurchasing
    {
        // Connects to the device's billing service; the listener hears back on a later frame.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new BillingStore(listener, builder);
            BillingDispatcher.Post(store.Connect);
        }
    }
}
