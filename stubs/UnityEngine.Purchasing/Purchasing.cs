// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the configured products, owns none and takes no payment.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable }
    public enum InitializationFailureReason { }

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

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class IDs : IEnumerable
    {
        internal Dictionary<string, string> dictStoreID = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                dictStoreID[store] = id;
        }

        IEnumerator IEnumerable.GetEnumerator() => dictStoreID.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> listProduct = new List<Product>();

        public Product WithID(string id) => listProduct.Find(product => product.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule first) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeID;
            if (!storeIDs.dictStoreID.TryGetValue(GooglePlay.Name, out storeID))
                storeID = id;
            products.listProduct.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeID } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController.current = new StoreController { listener = listener, products = builder.products };
            listener.OnInitialized(StoreController.current, StoreController.current);
        }
    }

    public class StoreController : IStoreController, IExtensionProvider
    {
        public static StoreController current;
        internal IStoreListener listener;

        public ProductCollection products { get; internal set; }

        public void InitiatePurchase(Product product) => listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);

        public T GetExtension<T>() where T : IStoreExtension => default(T);

        internal static readonly HashSet<string> paidReceipts = new HashSet<string>();

        // For tests only (nothing in the game or host calls it): the store reports the product paid and the listener processes it.
        public static PurchaseProcessingResult CompletePurchase(string id)
        {
            Product product = current.products.WithID(id);
            product.receipt = "paid:" + id + ":" + paidReceipts.Count;
            paidReceipts.Add(product.receipt);
            return current.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }
    }
}
