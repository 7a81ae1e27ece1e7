// Stand-in for the Appodeal Unity SDK (AppodealAds.Unity.*): not the SDK; only what the game calls, no real ads.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// Receives interstitial events.
    /// </summary>
    public interface IInterstitialAdListener
    {
        void onInterstitialClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    /// <summary>
    /// After initialize the ad types it was given count as loaded; show returns true for a loaded type,
    /// and an interstitial closes at once.
    /// </summary>
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 2;
        public const int BANNER_BOTTOM = 4;

        private static int _loaded;
        private static IInterstitialAdListener _interstitialListener;

        public static void initialize(string appKey, int adTypes)
        {
            _loaded |= adTypes;
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            _interstitialListener = listener;
        }

        public static bool isLoaded(int adType)
        {
            return (_loaded & adType) == adType;
        }

        /// <summary>
        /// BANNER_BOTTOM shows the banner at the bottom of the screen.
        /// </summary>
        public static bool show(int adType)
        {
            if (!isLoaded(adType == BANNER_BOTTOM ? BANNER : adType))
            {
                return false;
            }

            if (adType == INTERSTITIAL)
            {
                _interstitialListener?.onInterstitialClosed();
            }

            return true;
        }

        public static void onResume()
        {
        }
    }
}
