namespace PluginWrappers.IAPs.Interfaces
{
    /// <summary>
    /// What a confirmed purchase of the product SKU grants.
    /// </summary>
    public interface IPurchasedItem
    {
        string SKU { get; }

        void Purchased();
    }
}
