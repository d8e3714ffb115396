/*
 * Exercise the ads layer in-process: AdsCenter with the Mul provider, each third-party provider
 * loaded by name, and the null provider. Engine.Run advances simulated time so that timed SDK
 * callbacks fire, and AdSdk.CloseEarly and AdSdk.Fail shape later results. Debug log lines are
 * collected in _log, and shown ad views are found by name in the current activity's view tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Android;
using Fancy.Ads;
using Fancy.Ads.ThirdParty;
using Fancy.Ads.ThirdParty.Mul;
using UnityEngine;
using Xunit;
using AView = Android.View;

namespace CandyWar.Tests
{
    public class AdsTests : InProcess
    {
        /// <summary>
        /// Each log line is stored as its type and text; tests clear it before asserting that
        /// something was not logged.
        /// </summary>
        readonly List<string> _log = new List<string>();

        public AdsTests()
        {
            Debug.onLog += OnLog;
        }

        public override void Dispose()
        {
            Debug.onLog -= OnLog;
            base.Dispose();
        }

        void OnLog(LogType type, string text) { _log.Add(type + " " + text); }

        bool Logged(string part) { return _log.Any(l => l.Contains(part)); }

        /// <summary>
        /// Depth-first walk: the view, then the subtrees of its children when it is a ViewGroup.
        /// </summary>
        static IEnumerable<AView> Views(AView v)
        {
            var g = v as ViewGroup;
            return new[] { v }.Concat(g == null ? new AView[0] : g.children.ToArray().SelectMany(Views));
        }

        /// <summary>
        /// Single also asserts that exactly one view's name contains part.
        /// </summary>
        static AView View(string part)
        {
            return Views(UnityPlayer.currentActivity.content).Single(v => v.name.Contains(part));
        }

        /// <summary>
        /// Collects every ad reported during the simulated seconds: a splash may report twice, and
        /// some shows report nothing.
        /// </summary>
        static List<AbstractAd> Show(AbstractAd ad, float seconds)
        {
            var got = new List<AbstractAd>();
            ad.Show(a => got.Add(a));
            Engine.Run(seconds);
            return got;
        }

        [Fact]
        public void AdsCenterKeepsAndRenewsMulAdsByItsCacheRules()
        {
            bool? ok = null;
            AdsCenter.Init(s => ok = s);
            Engine.Run(1f);
            Assert.True(ok);

            AdsCenter.PreloadAd(AdType.RewardVideo);
            var video = AdsCenter.AdsProvider.FindCachedAd(AdType.RewardVideo);
            AdsCenter.PreloadAd(AdType.RewardVideo);
            Assert.Same(video, AdsCenter.AdsProvider.FindCachedAd(AdType.RewardVideo));
            var got = new List<AbstractAd>();
            AdsCenter.ShowAdOnce(AdType.RewardVideo, got.Add);
            // The cached video has not reported 1.5 seconds in, but it has finished 4.5 seconds
            // in.
            Engine.Run(1.5f);
            Assert.Empty(got);
            Engine.Run(3f);
            Assert.Same(video, got.Single());
            Assert.Equal(AdResult.Finished, video.result);

            // Hiding with true drops the cache, so a new ad is used; after CloseEarly the next
            // video ends as Skipped.
            AdsCenter.HideAd(AdType.RewardVideo, true);
            Assert.Null(AdsCenter.AdsProvider.FindCachedAd(AdType.RewardVideo));
            AdsCenter.ShowAdOnce(AdType.RewardVideo, got.Add);
            Engine.Run(4f);
            Assert.NotSame(video, got[1]);
            Assert.Equal(AdResult.Finished, got[1].result);
            AdSdk.CloseEarly();
            AdsCenter.ShowAdOnce(AdType.RewardVideo, got.Add);
            Engine.Run(4f);
            Assert.Equal(AdResult.Skipped, got[2].result);

            // Once created, the banner view is hidden and shown again at once, without more
            // simulated time.
            AdsCenter.ShowAd(AdType.Banner);
            Engine.Run(0.1f);
            var banner = View("Mul banner");
            Assert.True(banner.shown);
            AdsCenter.HideAd(AdType.Banner);
            Assert.False(banner.shown);
            AdsCenter.ShowAd(AdType.Banner);
            Assert.True(banner.shown);

            // Types not served here call back with null at once and log an error naming the type.
            foreach (var type in new[] { AdType.Splash, AdType.FullScreenVideo })
            {
                var count = got.Count;
                AdsCenter.ShowAdOnce(type, got.Add);
                Assert.Null(got[count]);
                Assert.True(Logged("Error Failed to request ad. " + type));
            }

            MulAndroidNative.GetSign();
            Assert.True(Logged("key:" + Convert.ToBase64String(SHA1.HashData(new Signature().toByteArray())) + "\n"));
            Assert.Empty(Engine.exceptions);
        }

        /// <summary>
        /// failCode and failMessage are what a failed reward video reports after AdSdk.Fail(7, "no
        /// fill"); rows with -1 expect a code other than the SDK's 7.
        /// </summary>
        [Theory]
        [InlineData("ByteDance", 7, "no fill")]
        [InlineData("FourThreeNineNine", -1, "no fill")]
        [InlineData("GDT", 7, "no fill")]
        [InlineData("KuaiXiao", 7, "no fill")]
        [InlineData("MeiZu", -1, "no fill")]
        [InlineData("Oppo", -1, "no fill")]
        [InlineData("SSP", 7, "reward video fail to load...............")]
        [InlineData("Vivo", -1, "no fill")]
        public void ProviderShowsItsAdsThroughItsSdk(string name, int failCode, string failMessage)
        {
            // The class is looked up by full name in AdsProviderNull's assembly, so each provider
            // is a class named AdsProvider plus the row's name in Fancy.Ads.ThirdParty.
            var p = (IAdsProvider)Activator.CreateInstance(typeof(AdsProviderNull).Assembly.GetType("Fancy.Ads.ThirdParty.AdsProvider" + name));
            bool? ok = null;
            p.Init(s => ok = s);
            Engine.Run(1f);
            Assert.True(ok);

            Assert.Equal(AdResult.Finished, Show(p.ReqeustNewAd(AdType.RewardVideo, true), 5f).Single().result);
            AdSdk.CloseEarly();
            Assert.Equal(AdResult.Skipped, Show(p.ReqeustNewAd(AdType.RewardVideo, true), 5f).Single().result);
            Assert.Equal(1f, AudioListener.volume);
            if (name == "KuaiXiao") Assert.Equal(AdResult.Finished, Show(p.ReqeustNewAd(AdType.FullScreenVideo, true), 5f).Single().result);

            var splash = p.ReqeustNewAd(AdType.Splash, true);
            var results = Show(splash, 1.6f);
            var splashView = View("splash");
            Assert.True(splashView.shown);
            // 1.6 seconds in, only SSP has reported, on load; 4 seconds later each provider has
            // reported Finished once more.
            Assert.Equal(name == "SSP" ? 1 : 0, results.Count); // SSP also reports when loaded
            Engine.Run(4f);
            Assert.Equal(name == "SSP" ? 2 : 1, results.Count);
            Assert.All(results, r => Assert.Equal(AdResult.Finished, r.result));
            splash.Hide();
            Assert.False(splashView.shown);

            // A banner whose first load gets no fill is loaded again in the one layout: nothing is
            // reported loaded before an ad arrives, and no earlier layout stays behind.
            var layouts = UnityPlayer.currentActivity.content.children.Count;
            _log.Clear();
            AdSdk.Fail(7, "no fill");
            var banner = p.ReqeustNewAd(AdType.Banner, true);
            Assert.Equal(AdResult.Failed, Show(banner, 1f).Single().result);
            Assert.False(Logged("Ad is loaded"));
            AdSdk.Fail(0, null);
            Show(banner, 1f);
            Assert.Equal(layouts + 1, UnityPlayer.currentActivity.content.children.Count);
            var bannerView = View("banner");
            Assert.True(bannerView.shown);
            banner.Hide();
            Assert.False(bannerView.shown);

            var unsupported = name == "ByteDance" ? new[] { AdType.Interstitial, AdType.FullScreenVideo }
                : name == "KuaiXiao" ? new AdType[0] : new[] { AdType.FullScreenVideo };
            foreach (var type in unsupported)
            {
                Assert.Null(p.ReqeustNewAd(type, true));
                Assert.True(Logged("Error Failed to request ad. " + type));
            }
            // GDT's interstitial neither logs showing nor calls back within five seconds; the
            // other providers finish.
            if (!unsupported.Contains(AdType.Interstitial))
            {
                _log.Clear();
                var closed = Show(p.ReqeustNewAd(AdType.Interstitial, true), 5f);
                Assert.Equal(name != "GDT", Logged("[AdSdk] showing"));
                Assert.Equal(name == "GDT" ? new AdResult[0] : new[] { AdResult.Finished }, closed.Select(r => r.result));
            }

            // Fail stays in effect, so the reward video and the splash after it both fail.
            AdSdk.Fail(7, "no fill");
            var failed = Show(p.ReqeustNewAd(AdType.RewardVideo, true), 5f).Single();
            Assert.Equal(AdResult.Failed, failed.result);
            Assert.Equal(failCode, failed.errorCode);
            Assert.Equal(failMessage, failed.error);
            _log.Clear();
            Assert.Equal(AdResult.Failed, Show(p.ReqeustNewAd(AdType.Splash, true), 1f).Single().result);
            Assert.False(Logged("Ad is loaded"));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void NullProviderFinishesOneSecondAfterShow()
        {
            // Init calls back at once; the video has not reported at 0.95 seconds but has finished
            // by 1.05.
            var p = new AdsProviderNull();
            bool? ok = null;
            p.Init(s => ok = s);
            Assert.True(ok);
            var got = Show(p.ReqeustNewAd(AdType.RewardVideo, true), 0.95f);
            Assert.Empty(got);
            Engine.Run(0.1f);
            Assert.Equal(AdResult.Finished, got.Single().result);
        }
    }
}
