/*
 * Tests of the ad, purchase and analytics wrappers, each starting from a fresh launch because
 * SceneTest's constructor restarts and clears PlayerPrefs. The tests drive the game through Load,
 * Run and Program.Run, then read banner state, the event names recorded in AnalyticsEvent.Sent,
 * purchase callbacks and ad show results.
 */
using System.IO;
using System.Linq;
using GameScene;
using General;
using PluginWrappers;
using PluginWrappers.Advertisings.Emuns;
using PluginWrappers.Advertisings.UnityAdsSDK;
using PluginWrappers.IAPs.Interfaces;
using PluginWrappers.IAPs.UnityIAP;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class PluginTests : SceneTest
    {
        /// <summary>
        /// A purchasable registered with the store, whose Purchased sets the credits doubler flag,
        /// so that flag shows whether the store granted the purchase; its SKU must match the string
        /// passed to Purchase.
        /// </summary>
        private class Item : IPurchasedItem
        {
            public string SKU => "credits_doubler";
            public void Purchased() => PlayerInfo.Instance.CredisDoubler = true;
        }

        [Fact]
        public void BootstrapperStartsOnceAndShowsTheBanner()
        {
            Load();
            var first = PluginsBootstrapper.instance;
            var appodeal = AppodealController.Instance;
            // The banner is still hidden after about 0.9 s of game time and appears within the
            // next half second.
            Run(0.9f);
            Assert.False(appodeal.BannerIsShowed);
            Run(0.5f);
            Assert.True(appodeal.BannerIsShowed);

            // A second Load without Restart keeps the statics, so the bootstrapper and Appodeal
            // controller must be the same objects and no second controller component may be added.
            Load();
            Assert.True(first != null);
            Assert.Same(first, PluginsBootstrapper.instance);
            Assert.Same(appodeal, AppodealController.Instance);
            Assert.Single(first.GetComponents(typeof(AppodealController)));
        }

        [Fact]
        public void NoBannerWhenAdsAreDisabled()
        {
            // Set before Load, and 3 s is well past the moment the banner appeared in the previous
            // test.
            PlayerInfo.Instance.IApDisable = true;
            Load();
            Run(3f);
            Assert.False(AppodealController.Instance.BannerIsShowed);
        }

        [Fact]
        public void InterstitialShowsThreeStagesAfterTheLastUnlessAdsAreDisabled()
        {
            // Plays a whole stage and returns only the events sent during that run, found by
            // skipping the count recorded before it; the last event must report a win.
            string Play(int level)
            {
                int from = AnalyticsEvent.Sent.Count;
                Program.Run(new[] { "--level", level.ToString() }, TextWriter.Null);
                var sent = AnalyticsEvent.Sent.Skip(from).ToList();
                Assert.Equal(true, sent.Last().Data["result"]);
                return string.Join(",", sent.Select(e => e.Name));
            }

            // No Restart happens between these calls, so player state carries over; the ad events,
            // when present, come before level_complete.
            Assert.Equal("level_complete", Play(6));
            Assert.Equal("end_game_ad_start,end_game_ad_result,level_complete", Play(9));
            PlayerInfo.Instance.IApDisable = true;
            Assert.Equal("level_complete", Play(12));
        }

        [Fact]
        public void OnlyAPurchaseTheTestConfirmsIsGranted()
        {
            // Used before Load, the store reports failure at once; Assert.False also fails on
            // null, so the callback must have run.
            var store = UnityIAPSingletone.Instance;
            bool? result = null;
            store.Purchase("credits_doubler", r => result = r);
            Assert.False(result);

            Load();
            Assert.True(store.IsInitialized);
            store.RegisterPurchase(new Item());
            result = null;
            store.Purchase("credits_doubler", r => result = r);
            // Without confirmation the purchase fails and grants nothing, yet an iap_buyed event
            // is still sent.
            Assert.False(result);
            Assert.False(PlayerInfo.Instance.CredisDoubler);
            Assert.Equal("iap_buyed", AnalyticsEvent.Sent.Last().Name);

            // Once the SKU is confirmed the purchase succeeds, Item.Purchased sets the flag and
            // exactly one new event is sent.
            UnityPurchasing.ConfirmPurchaseForTest("credits_doubler");
            int sent = AnalyticsEvent.Sent.Count;
            store.Purchase("credits_doubler", r => result = r);
            Assert.True(result);
            Assert.True(PlayerInfo.Instance.CredisDoubler);
            Assert.Equal("iap_buyed", Assert.Single(AnalyticsEvent.Sent.Skip(sent)).Name);
        }

        [Fact]
        public void UnityAdsReportReadinessAndMapShowResults()
        {
            var ads = UnityAdsSingletone.Instance;
            var shown = new System.Collections.Generic.List<object>();
            // The list receives the open flag, then the close flag, then the show result, so one
            // interstitial adds three entries.
            ads.SetOnShowAd(open => shown.Add(open));
            ads.ShowInterstitial(r => shown.Add(r));
            Assert.False(ads.IsReadyInterstitial);

            // Before Initialize an interstitial still reports true, false, Failed; after
            // Initialize only the interstitial is ready and gives Finished, while the offerwall
            // gives only Failed, with no open or close entries.
            ads.Initialize(null, EAdsType.Interstitial | EAdsType.Offerwall);
            Assert.True(ads.IsReadyInterstitial);
            Assert.False(ads.IsReadyRewarded);
            Assert.False(ads.IsReadyOfferwall);
            ads.ShowInterstitial(r => shown.Add(r));
            ads.ShowOfferwall(r => shown.Add(r));
            Assert.Equal(new object[] { true, false, EShowResult.Failed, true, false, EShowResult.Finished, EShowResult.Failed }, shown);
        }
    }
}
