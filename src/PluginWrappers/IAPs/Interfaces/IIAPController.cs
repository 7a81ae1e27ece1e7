namespace PluginWrappers.IAPs.Interfaces
{
    using System;
    using Data;

    /// <summary>
    /// An in-app purchase store: registers products, buys, restores and prices them. Results come
    /// through the callbacks.
    /// </summary>
    public interface IIAPController : IDisposable
    {
        bool IsRestoringPurchases { get; }

        bool IsInitialized { get; }

        void Initialize(params ShopPurchaseData[] sku);

        void RegisterPurchase(IPurchasedItem purchasedItem);

        void Restore(Action<bool> result);

        void GetPrice(string productID, Action<bool, string> onPriced);

        void Purchase(string productID, Action<bool> onPurchased);
    }
}
