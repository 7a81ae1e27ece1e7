/*
 * Wraps the static Appodeal API for a bottom banner and interstitials. It registers itself as the
 * interstitial listener, so closes come back through onInterstitialClosed. Awake sets Instance to
 * the most recently awakened component. Initialize has to run before a show can succeed, and
 * ShowInterstitial keeps one pending close callback at a time.
 */
namespace PluginWrappers
{
    using System;
    using AppodealAds.Unity.Api;
    using AppodealAds.Unity.Common;
    using UnityEngine;

    /// <summary>
    /// Appodeal banners and interstitials. PluginsBootstrapper adds it as a component.
    /// </summary>
    public class AppodealController : MonoBehaviour, IInterstitialAdListener
    {
        private const string AppKey = "YOUR_APPODEAL_APP_KEY";

        private Action _onInterstitialClosed;

        public static AppodealController Instance { get; private set; }

        public bool BannerIsReady => Appodeal.isLoaded(Appodeal.BANNER);

        /// <summary>
        /// True once ShowBanner has shown the banner.
        /// </summary>
        public bool BannerIsShowed { get; private set; }

        public bool InterstitialIsReady => Appodeal.isLoaded(Appodeal.INTERSTITIAL);

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            Appodeal.setInterstitialCallbacks(this);
            Appodeal.initialize(AppKey, Appodeal.BANNER | Appodeal.INTERSTITIAL);
        }

        public void ShowBanner()
        {
            if (Appodeal.show(Appodeal.BANNER_BOTTOM))
            {
                BannerIsShowed = true;
            }
        }

        /// <summary>
        /// Calls onClosed when the interstitial closes.
        /// </summary>
        public void ShowInterstitial(Action onClosed)
        {
            // A second call before the close replaces the earlier callback, which then never runs.
            _onInterstitialClosed = onClosed;
            Appodeal.show(Appodeal.INTERSTITIAL);
        }

        public void onInterstitialClosed()
        {
            // The field is cleared before invoking, so a callback that opens another interstitial
            // keeps its new callback, and a repeated close does nothing.
            var onClosed = _onInterstitialClosed;
            _onInterstitialClosed = null;
            onClosed?.Invoke();
        }
    }
}
