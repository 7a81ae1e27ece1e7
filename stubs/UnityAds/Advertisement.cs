// Stand-in for Unity Ads (UnityEngine.Advertisements): not the SDK; only what the game calls, no real ads.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// After Initialize every placement is ready and Show reports Finished; before it, Failed.
    /// </summary>
    public static class Advertisement
    {
        private static bool _initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            _initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return _initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(_initialized ? ShowResult.Finished : ShowResult.Failed);
        }

        /// <summary>
        /// Banners: there is no screen to draw one on, so Show and Hide change nothing.
        /// </summary>
        public static class Banner
        {
            public static void Show(string placementId)
            {
            }

            public static void Hide()
            {
            }
        }
    }
}
