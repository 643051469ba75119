// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: initialising hands the listener a store with the
// builder's products; the store answers every purchase unpaid (OnPurchaseFailed) unless a test's own call made it pay.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class Product
    {
        internal string id;
        public bool availableToPurchase { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }

        /// <summary>
        /// The type is dropped and every product is marked available to purchase. In Unity IAP, the
        /// store's answer decides availability.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { id = id, availableToPurchase = true });
            return this;
        }
    }

    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
    }

    public class ProductCatalog
    {
        public readonly List<ProductCatalogItem> allProducts = new List<ProductCatalogItem>();

        /// <summary>
        /// Resources/IAPProductCatalog.json: {"products": [{"id": ..., "type": ProductType as a number}, ...]}.
        /// </summary>
        public static ProductCatalog LoadDefaultCatalog()
        {
            var catalog = new ProductCatalog();
            TextAsset asset = Resources.Load<TextAsset>("IAPProductCatalog");
            if (asset != null)
                foreach (JsonElement p in JsonDocument.Parse(asset.text).RootElement.GetProperty("products").EnumerateArray())
                    catalog.allProducts.Add(new ProductCatalogItem { id = p.GetProperty("id").GetString(), type = (ProductType)p.GetProperty("type").GetInt32() });
            return catalog;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Only a test's own call sets this: the store then takes payment for every purchase.
        /// </summary>
        public static bool storePaysForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.ToArray());
            // OnInitialized is called at once, inside Initialize, and OnInitializeFailed is never
            // called. Unity IAP initialises asynchronously and can fail.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener, Product[] products)
            {
                this.listener = listener;
                this.products = new ProductCollection { all = products };
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Purchase of " + product.id + (storePaysForTests ? " paid" : " not paid"));
                // The result of ProcessPurchase is ignored, so a Pending answer is never kept for
                // later confirmation as Unity IAP keeps it.
                if (storePaysForTests) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            /// <summary>
            /// This store is not Apple's, so it has no Apple extensions.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}
