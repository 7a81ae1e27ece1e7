/*
 * Adapts Unity Ads to IAds. Initialize records the requested formats and starts the SDK, and a
 * format is ready only when it was requested and its placement is ready. Interstitial and rewarded
 * shows take one shared path. That path tells the SetOnShowAd listener true before showing and
 * false when the result arrives, then maps the SDK result to EShowResult for the caller.
 */
namespace PluginWrappers.Advertisings.UnityAdsSDK
{
    using System;
    using Emuns;
    using Interfaces;
    using UnityEngine;
    using UnityEngine.Advertisements;

    /// <summary>
    /// IAds over Unity Ads. Unity Ads has no offerwall: it is never ready and its show fails.
    /// </summary>
    public class UnityAdsController : IAds
    {
        private const string InterstitialPlacement = "video";
        private const string RewardedPlacement = "rewardedVideo";
        private const string BannerPlacement = "banner";

        private readonly string _gameId;
        private EAdsType _adsType;
        private Action<bool> _onShowAd;

        public UnityAdsController(string gameId)
        {
            _gameId = gameId;
        }

        public bool IsReadyInterstitial => IsReady(EAdsType.Interstitial, InterstitialPlacement);

        public bool IsReadyOfferwall => false;

        public bool IsReadyRewarded => IsReady(EAdsType.Rewarded, RewardedPlacement);

        public void Initialize(GameObject gameObject, EAdsType adsType)
        {
            // Until this runs, _adsType is 0, so every format reads as not ready.
            _adsType = adsType;
            Advertisement.Initialize(_gameId, false);
        }

        public void SetOnShowAd(Action<bool> onShowAd)
        {
            _onShowAd = onShowAd;
        }

        public void ShowBanner()
        {
            Advertisement.Banner.Show(BannerPlacement);
        }

        public void HideBanner()
        {
            Advertisement.Banner.Hide();
        }

        public void ShowInterstitial(Action<EShowResult> onComplited)
        {
            Show(InterstitialPlacement, onComplited);
        }

        public void ShowOfferwall(Action<EShowResult> onComplited)
        {
            onComplited?.Invoke(EShowResult.Failed);
        }

        public void ShowRewarded(Action<EShowResult> onComplited)
        {
            Show(RewardedPlacement, onComplited);
        }

        public void Dispose()
        {
            _onShowAd = null;
        }

        private bool IsReady(EAdsType type, string placementId)
        {
            // This is a flag test. With adsType Interstitial|Rewarded (3), Rewarded gives 3 & 2 =
            // 2 and can be ready, while Banner gives 0 and never is.
            return (_adsType & type) != 0 && Advertisement.IsReady(placementId);
        }

        private void Show(string placementId, Action<EShowResult> onComplited)
        {
            _onShowAd?.Invoke(true);
            Advertisement.Show(placementId, new ShowOptions
            {
                resultCallback = result =>
                {
                    // The listener hears false before the caller's callback runs, so the caller
                    // already sees the ad closed.
                    _onShowAd?.Invoke(false);
                    onComplited?.Invoke(ToShowResult(result));
                }
            });
        }

        private static EShowResult ToShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    return EShowResult.Finished;
                case ShowResult.Skipped:
                    return EShowResult.Skipped;
                default:
                    return EShowResult.Failed;
            }
        }
    }
}
