namespace PluginWrappers.IAPs.Data
{
    using Enum;

    /// <summary>
    /// A store product to register: its store ID and type.
    /// </summary>
    public class ShopPurchaseData
    {
        public string SKU { get; set; }

        public EProductType ProductType { get; set; }
    }
}
