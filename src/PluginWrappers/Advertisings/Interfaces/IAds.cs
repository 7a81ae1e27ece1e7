namespace PluginWrappers.Advertisings.Interfaces
{
    using System;
    using Emuns;
    using UnityEngine;

    /// <summary>
    /// An ad network: readiness per format, showing them, and a listener told when an ad opens
    /// (true) and closes (false).
    /// </summary>
    public interface IAds : IDisposable
    {
        bool IsReadyInterstitial { get; }

        bool IsReadyOfferwall { get; }

        bool IsReadyRewarded { get; }

        void Initialize(GameObject gameObject, EAdsType adsType);

        void SetOnShowAd(Action<bool> onShowAd);

        void ShowBanner();

        void HideBanner();

        void ShowInterstitial(Action<EShowResult> onComplited);

        void ShowOfferwall(Action<EShowResult> onComplited);

        void ShowRewarded(Action<EShowResult> onComplited);
    }
}
