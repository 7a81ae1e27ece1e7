// Stand-in for Unity IAP (UnityEngine.Purchasing): not the SDK; a billing service that answers unpaid.
// Initialization succeeds with the registered products, every purchase fails, restore finds nothing,
// no prices are known. Only a test's own call to ConfirmPurchaseForTest marks a registered product as
// paid for its next purchase, which the store then confirms through the listener's ProcessPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Stub-specific behaviour, not the real SDK: this collection has no count, lookup by index or
    /// enumeration, only WithID.
    /// </summary>
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();

        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<Product> products)
        {
            foreach (var product in products)
            {
                _products[product.definition.id] = product;
            }
        }

        /// <summary>
        /// The product with this id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return _products.TryGetValue(id, out var product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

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

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> Products = new List<Product>();

        /// <summary>
        /// The module argument is ignored and every call returns a new, empty builder, unlike Unity
        /// IAP, which builds its configuration from the module.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored, so consumable and non-consumable products behave alike
        /// here, unlike Unity IAP, which records the type with each product.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            var product = new Product();
            product.definition.id = id;
            Products.Add(product);
            return this;
        }
    }

    /// <summary>
    /// Starts the store; it answers the listener at once.
    /// </summary>
    public static class UnityPurchasing
    {
        private static IStoreListener _listener;
        private static Store _store;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            _listener = listener;
            _store = new Store(builder.Products);
            listener.OnInitialized(_store, _store);
        }

        /// <summary>
        /// For tests only: marks the registered product as paid for its next purchase.
        /// </summary>
        public static void ConfirmPurchaseForTest(string productId)
        {
            _ = _store?.products.WithID(productId)
                ?? throw new ArgumentException($"Unity IAP stand-in: no registered product \"{productId}\"");
            _store.PaidProductId = productId;
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public Store(IEnumerable<Product> products)
            {
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            public string PaidProductId { get; set; }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                if (productId == PaidProductId)
                {
                    PaidProductId = null;
                    // The value ProcessPurchase returns is ignored here; in Unity IAP a Pending
                    // result keeps the transaction open until the app confirms it.
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                    return;
                }

                _listener.OnPurchaseFailed(product,
                    product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }
    }
}
