// Stand-in for the Unity engine (UnityEngine.Purchasing, Unity IAP): billing; the store answers on the next frame
// and a purchase answers unpaid (declined). Only a test may make it pay: StoreController.PayForTests.
// UnityEngine.Purchasing.Security.Obfuscator decodes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_storeToId = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) m_storeToId[store] = id;
        }

        internal string For(string store) { string id; return m_storeToId.TryGetValue(store, out id) ? id : null; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_storeToId.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Price and currency are fixed at 0 and USD for every product, not the localized values a
        /// real store reports.
        /// </summary>
        public decimal localizedPrice { get { return 0m; } }
        public string isoCurrencyCode { get { return "USD"; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return s_instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored, and each call returns a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        // The stand-in store is Google Play: a product's store id is its GooglePlay entry, else its id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            m_products.Add(new ProductDefinition(id, (storeIDs != null ? storeIDs.For(GooglePlay.Name) : null) ?? id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.m_products.Select(d => new Product(d)).ToArray());
            // Initialization always succeeds here, so OnInitializeFailed is never called, unlike
            // the real store, which reports failures such as purchasing being unavailable.
            StoreController.Later(() => listener.OnInitialized(controller, controller));
        }
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        // Test switch: when a test sets it, a purchase pays (ProcessPurchase with a small JSON receipt).
        public static bool PayForTests;
        // Test switch: a paid purchase hands back the product's previous receipt instead of a new one (a replayed receipt).
        public static bool ReplayReceiptForTests;

        private readonly IStoreListener m_listener;

        internal StoreController(IStoreListener listener, Product[] products)
        {
            m_listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            Later(() =>
            {
                if (!PayForTests)
                {
                    Debug.Log("[billing stand-in] purchase of " + product.definition.id + " not paid");
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                if (ReplayReceiptForTests && product.receipt != null)
                {
                    m_listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString("N");
                string payload = "{\"json\":\"{}\",\"signature\":\"test-" + product.transactionID + "\"}";
                product.receipt = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string>
                {
                    { "Store", GooglePlay.Name }, { "TransactionID", product.transactionID }, { "Payload", payload }
                });
                // The listener's return value is ignored, and the stub's result enum has only
                // Complete, while Unity IAP also offers Pending, which holds the transaction until
                // ConfirmPendingPurchase.
                m_listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        // The store answers asynchronously, as the real one does: on the next frame, through a hidden runner.
        private static Runner s_runner;

        internal static void Later(Action action)
        {
            if (s_runner == null)
            {
                var go = new GameObject("[Purchasing]");
                Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<Runner>();
            }
            s_runner.pending.Add(action);
        }

        internal class Runner : MonoBehaviour
        {
            internal readonly List<Action> pending = new List<Action>();

            private void Update()
            {
                Action[] now = pending.ToArray();
                pending.Clear();
                foreach (Action a in now) a();
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            throw new NotSupportedException("stand-in: no de-obfuscation");
        }
    }
}
