namespace PluginWrappers.Advertisings.Emuns
{
    /// <summary>
    /// How a shown ad ended.
    /// </summary>
    public enum EShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
