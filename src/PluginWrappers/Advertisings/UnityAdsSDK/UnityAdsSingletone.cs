/*
 * Exposes one shared Unity Ads controller through IAds, so callers reach ads through Instance
 * instead of building controllers themselves. The first read of Instance builds the wrapper, which
 * builds a UnityAdsController with a fixed game ID, and later reads return that same object. Every
 * member passes its call or property read to that controller unchanged, so readiness checks,
 * banners, show callbacks and Dispose all act on the one shared controller.
 */
namespace PluginWrappers.Advertisings.UnityAdsSDK
{
    using System;
    using Emuns;
    using Interfaces;
    using UnityEngine;

    internal class UnityAdsSingletone : IAds
    {
        private static UnityAdsSingletone _instance;
        private readonly IAds _controller;

        private UnityAdsSingletone()
        {
            _controller = new UnityAdsController("YOUR_UNITY_ADS_GAME_ID");
        }

        /// <summary>
        /// Built on first read and cached in _instance; the private constructor leaves this
        /// property as the only way to get a wrapper.
        /// </summary>
        public static UnityAdsSingletone Instance => _instance ?? (_instance = new UnityAdsSingletone());

        public bool IsReadyInterstitial => _controller.IsReadyInterstitial;

        public bool IsReadyOfferwall => _controller.IsReadyOfferwall;

        public bool IsReadyRewarded => _controller.IsReadyRewarded;

        public void Dispose()
        {
            _controller.Dispose();
        }

        public void HideBanner()
        {
            _controller.HideBanner();
        }

        public void Initialize(GameObject gameObject, EAdsType adsType)
        {
            _controller.Initialize(gameObject, adsType);
        }

        public void SetOnShowAd(Action<bool> onShowAd)
        {
            _controller.SetOnShowAd(onShowAd);
        }

        public void ShowBanner()
        {
            _controller.ShowBanner();
        }

        public void ShowInterstitial(Action<EShowResult> onComplited)
        {
            _controller.ShowInterstitial(onComplited);
        }

        public void ShowOfferwall(Action<EShowResult> onComplited)
        {
            _controller.ShowOfferwall(onComplited);
        }

        public void ShowRewarded(Action<EShowResult> onComplited)
        {
            _controller.ShowRewarded(onComplited);
        }
    }
}
