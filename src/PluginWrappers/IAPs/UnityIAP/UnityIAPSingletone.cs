/*
 * Gives the game one shared in-app purchase controller behind IIAPController, built on the first
 * read of Instance from a UnityIAPController over a new PurchaseController. Most members pass
 * straight through to that controller. Initialize skips the call once the controller reports it is
 * initialized. Purchase wraps the caller's callback so that it also sends an analytics event.
 */
namespace PluginWrappers.IAPs.UnityIAP
{
    using System;
    using System.Collections.Generic;

    using Interfaces;
    using UnityEngine.Analytics;

    using Data;

    public class UnityIAPSingletone : IIAPController
    {
        private static UnityIAPSingletone _instance;
        private readonly IIAPController _controller;

        private UnityIAPSingletone()
        {
            _controller = new UnityIAPController(new PurchaseController());
        }

        public static UnityIAPSingletone Instance => _instance ?? (_instance = new UnityIAPSingletone());

        public bool IsRestoringPurchases => _controller.IsRestoringPurchases;

        public bool IsInitialized => _controller.IsInitialized;

        public void Initialize(params ShopPurchaseData[] sku)
        {
            // Once IsInitialized is true, later calls return here, so a later product list never
            // reaches the controller.
            if (IsInitialized)
            {
                return;
            }

            _controller.Initialize(sku);
        }

        public void RegisterPurchase(IPurchasedItem purchasedItem)
        {
            _controller.RegisterPurchase(purchasedItem);
        }

        public void Restore(Action<bool> result)
        {
            _controller.Restore(result);
        }

        public void GetPrice(string productID, Action<bool, string> onPriced)
        {
            _controller.GetPrice(productID, onPriced);
        }

        public void Purchase(string productID, Action<bool> onPurchased)
        {
            // The wrapping callback first hands the result to the caller, skipping a null
            // callback. It then logs an "iap_buyed" custom analytics event with the product ID,
            // and it does so whether purchased is true or false.
            _controller.Purchase(productID, purchased =>
            {
                onPurchased?.Invoke(purchased);
                AnalyticsEvent.Custom("iap_buyed", new Dictionary<string, object>
                {
                    { "productID", productID }
                });
            });
        }

        public void Dispose()
        {
            _controller.Dispose();
        }
    }
}
