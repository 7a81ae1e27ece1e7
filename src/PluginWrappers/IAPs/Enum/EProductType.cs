namespace PluginWrappers.IAPs.Enum
{
    /// <summary>
    /// Consumables can be bought again; non-consumables are bought once.
    /// </summary>
    public enum EProductType
    {
        Consumable,
        NonConsumable
    }
}
