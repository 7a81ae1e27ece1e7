namespace PluginWrappers.Advertisings.Emuns
{
    using System;

    /// <summary>
    /// Ad formats an IAds controller is initialized for; combine them with |.
    /// </summary>
    [Flags]
    public enum EAdsType
    {
        Interstitial = 1,
        Rewarded = 2,
        Banner = 4,
        Offerwall = 8
    }
}
