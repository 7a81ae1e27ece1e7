/*
 * Adapts Unity IAP to IIAPController. Initialize registers each product with the store. The
 * store's OnInitialized then supplies the controller and extensions that Restore, GetPrice and
 * Purchase need, so those fail or return nothing until it has run. Purchase keeps one pending
 * product ID and callback. ProcessPurchase grants every confirmed product through
 * PurchaseController, but answers the caller only for the pending ID.
 */
namespace PluginWrappers.IAPs.UnityIAP
{
    using System;
    using Data;
    using Enum;
    using Interfaces;
    using UnityEngine.Purchasing;

    /// <summary>
    /// IIAPController over Unity IAP. Purchases and restored purchases the store confirms are
    /// granted through the PurchaseController.
    /// </summary>
    public class UnityIAPController : IIAPController, IStoreListener
    {
        private readonly PurchaseController _purchaseController;
        private IStoreController _store;
        private IExtensionProvider _extensions;
        private string _pendingProductId;
        private Action<bool> _onPurchased;

        public UnityIAPController(PurchaseController purchaseController)
        {
            _purchaseController = purchaseController;
        }

        public bool IsRestoringPurchases { get; private set; }

        public bool IsInitialized { get; private set; }

        public void Initialize(params ShopPurchaseData[] sku)
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var data in sku)
            {
                builder.AddProduct(data.SKU,
                    data.ProductType == EProductType.Consumable ? ProductType.Consumable : ProductType.NonConsumable);
            }

            UnityPurchasing.Initialize(this, builder);
        }

        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            _purchaseController.Register(purchasedItem);
        }

        public void Restore(Action<bool> result)
        {
            if (!IsInitialized)
            {
                result?.Invoke(false);
                return;
            }

            IsRestoringPurchases = true;
            // Only the Apple extension is used. Its callback reports whether the restore
            // succeeded, while restored products arrive separately through ProcessPurchase.
            _extensions.GetExtension<IAppleExtensions>().RestoreTransactions(restored =>
            {
                IsRestoringPurchases = false;
                result?.Invoke(restored);
            });
        }

        public void GetPrice(string productID, Action<bool, string> onPriced)
        {
            // The price is null when the store is not initialized or the ID is unknown, so
            // onPriced gets (false, null). An empty price string also reports false.
            string price = IsInitialized ? _store.products.WithID(productID)?.metadata.localizedPriceString : null;
            onPriced?.Invoke(!string.IsNullOrEmpty(price), price);
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            if (!IsInitialized)
            {
                onPurchased?.Invoke(false);
                return;
            }

            _pendingProductId = productID;
            _onPurchased = onPurchased;
            _store.InitiatePurchase(productID);
        }

        public void Dispose()
        {
            _onPurchased = null;
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _store = controller;
            _extensions = extensions;
            IsInitialized = true;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            IsInitialized = false;
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            string productId = e.purchasedProduct.definition.id;
            // The grant comes before the pending check, so restored or unrequested purchases still
            // reach their item. An unregistered SKU is ignored.
            _purchaseController.Purchased(productId);
            if (productId == _pendingProductId)
            {
                FinishPurchase(true);
            }

            // Complete tells the store the purchase is finished, so it is not delivered again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Any failure ends the pending purchase, whichever product failed.
            FinishPurchase(false);
        }

        private void FinishPurchase(bool purchased)
        {
            // The callback is copied and cleared before invoking, so it can start a new Purchase
            // without that purchase's state being wiped.
            var onPurchased = _onPurchased;
            _pendingProductId = null;
            _onPurchased = null;
            onPurchased?.Invoke(purchased);
        }
    }
}
