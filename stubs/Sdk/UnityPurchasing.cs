// Stand-in for Unity IAP (UnityEngine.Purchasing): initializes with the configured products; a purchase answers unpaid (PaymentDeclined) unless a test has called UnityPurchasing.SetTestPayment.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> storeToId = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                storeToId[store] = id;
            }
        }

        internal string StoreId(string store, string fallback)
        {
            string id;
            return storeToId.TryGetValue(store, out id) ? id : fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return storeToId.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; }
        public string storeSpecificId { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Both modules are ignored, and the builder starts empty whatever store module is
            // passed.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is not kept. Of storeIDs, only a GooglePlay entry is used; any
            // other store falls back to the plain id.
            string storeId = storeIDs == null ? id : storeIDs.StoreId(GooglePlay.Name, id);
            products.Add(new ProductDefinition(id, storeId));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        private static string testPayload;

        public static void SetTestPayment(string payload)
        {
            testPayload = payload;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, builder.products);
            // Both callbacks run before Initialize returns, where Unity IAP reports after querying
            // the store.
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private readonly List<Product> pending = new List<Product>();
            private int transactions;

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                List<Product> list = new List<Product>();
                foreach (ProductDefinition definition in definitions)
                {
                    // Every product gets this same fixed price instead of one fetched from a
                    // store.
                    list.Add(new Product(definition, new ProductMetadata("$0.01", 0.01m)));
                }
                products = new ProductCollection(list);
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product, string payload)
            {
                if (product == null)
                {
                    return;
                }
                if (pending.Contains(product))
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                    return;
                }
                if (testPayload == null)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                transactions++;
                product.transactionID = "TEST." + transactions;
                // The receipt has the fields of Unity IAP's unified receipt, but its Payload is
                // the test text and not store data.
                product.receipt = "{\"Store\":\"" + GooglePlay.Name + "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":" + Quote(testPayload) + "}";
                // ProcessPurchase runs before InitiatePurchase returns; a real store calls it only
                // when the purchase completes.
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                {
                    pending.Add(product);
                }
            }

            public void ConfirmPendingPurchase(Product product)
            {
                pending.Remove(product);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // This always reports success and replays no earlier purchase through
                // ProcessPurchase, unlike a real restore.
                callback(true);
            }

            private static string Quote(string text)
            {
                return Newtonsoft.Json.JsonConvert.ToString(text);
            }
        }
    }
}
