namespace PluginWrappers.IAPs.UnityIAP
{
    using System.Collections.Generic;
    using Interfaces;

    /// <summary>
    /// Keeps the registered items by SKU and grants the matching one when the store confirms a
    /// purchase. Registering the same SKU again replaces the item.
    /// </summary>
    public class PurchaseController
    {
        private readonly Dictionary<string, IPurchasedItem> _items = new Dictionary<string, IPurchasedItem>();

        public void Register(IPurchasedItem purchasedItem)
        {
            _items[purchasedItem.SKU] = purchasedItem;
        }

        /// <summary>
        /// Grants the item for this SKU; false when none is registered.
        /// </summary>
        public bool Purchased(string sku)
        {
            if (!_items.TryGetValue(sku, out var item))
            {
                return false;
            }

            item.Purchased();
            return true;
        }
    }
}
