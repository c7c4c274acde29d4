// Stand-in for the device's billing service behind Unity IAP (the Play Store / App Store app that
// owns the player's purchases and takes payments), and for the store controller that talks to it.
// This device has no billing account: no product is owned, every purchase ends unpaid (the payment
// sheet is dismissed: UserCancelled) and a restore finds nothing. Nothing here can turn that into
// "paid"; the service in use is a private field that only a test replaces, through reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    // What the stand-in asks of a billing service: whether the account owns a product (the
    // transaction id of that purchase, or null) and to take a payment for one.
    public interface IBillingService
    {
        string FindOwnedTransaction(string productId);
        void Pay(string productId, Action<string> onPaid, Action<PurchaseFailureReason> onUnpaid);
    }

    sealed class UnpaidBillingService : IBillingService
    {
        public string FindOwnedTransaction(string productId) => null;
        public void Pay(string productId, Action<string> onPaid, Action<PurchaseFailureReason> onUnpaid) => onUnpaid(PurchaseFailureReason.UserCancelled);
    }

    sealed class BillingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static IBillingService billing = new UnpaidBillingService();

        readonly IStoreListener listener;
        readonly StandardPurchasingModule module;

        internal BillingStore(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            module = builder.module;
            products = new ProductCollection(builder.products.Select(d => new Product(d)).ToArray());
        }

        public ProductCollection products { get; }

        internal void Connect()
        {
            if (products.all.Length == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            foreach (Product product in products.all)
                product.receipt = Receipt(product, billing.FindOwnedTransaction(product.definition.storeSpecificId));
            listener.OnInitialized(this, this);
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
            {
                BillingDispatcher.Post(() => listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable));
                return;
            }
            billing.Pay(product.definition.storeSpecificId,
                transaction => BillingDispatcher.Post(() =>
                {
                    product.receipt = Receipt(product, transaction);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }),
                reason => BillingDispatcher.Post(() => listener.OnPurchaseFailed(product, reason)));
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        // Owned purchases come back through ProcessPurchase, then the callback hears the restore ended.
        public void RestoreTransactions(Action<bool> callback)
        {
            BillingDispatcher.Post(() =>
            {
                foreach (Product product in products.all)
                {
                    string transaction = billing.FindOwnedTransaction(product.definition.storeSpecificId);
                    if (transaction == null) continue;
                    product.receipt = Receipt(product, transaction);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                callback(true);
            });
        }

        // Unity IAP's unified receipt: the store's name, the transaction id and the store's payload,
        // here the purchase data as JSON (see CrossPlatformValidator).
        string Receipt(Product product, string transaction)
        {
            if (transaction == null) return null;
            string purchase = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "orderId", transaction }, { "packageName", Application.identifier },
                { "productId", product.definition.storeSpecificId }, { "purchaseState", 0 }
            });
            return JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "Store", module.appStore == AppStore.AppleAppStore ? "AppleAppStore" : module.appStore == AppStore.AmazonAppStore ? "AmazonApps" : "GooglePlay" },
                { "TransactionID", transaction },
                { "Payload", JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", purchase }, { "signature", string.Empty } }) }
            });
        }
    }

    // Delivers billing answers on a later frame, as the native store does.
    sealed class BillingDispatcher : MonoBehaviour
    {
        static BillingDispatcher instance;
        readonly Queue<Action> pending = new Queue<Action>();

        internal static void Post(Action action)
        {
            if (instance == null)
            {
                var go = new GameObject("UnityPurchasing");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<BillingDispatcher>();
            }
            instance.pending.Enqueue(action);
        }

        void Update()
        {
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }
    }
}
