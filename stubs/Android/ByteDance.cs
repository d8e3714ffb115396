// Stand-in for the ByteDance (Pangle) ad SDK, which the ByteDance and KuaiXiao providers both use: TTAdSdk with its
// config builder, the ad manager and TTAdNative that loads banner, interaction, reward video, full-screen video and
// splash ads from AdSlot settings, and the loaded ads, which report through the listeners the code gives them.
using System;
using UnityEngine;

namespace Android.ByteDance
{
    [JavaClass("com.bytedance.sdk.openadsdk.TTAdConfig$Builder")]
    public class TTAdConfigBuilder : Settings
    {
        public Settings appId(string v) { return Put(v); }
        public Settings useTextureView(bool v) { return Put(v); }
        public Settings appName(string v) { return Put(v); }
        public Settings titleBarTheme(int v) { return Put(v); }
        public Settings allowShowNotify(bool v) { return Put(v); }
        public Settings allowShowPageWhenScreenLock(bool v) { return Put(v); }
        public Settings debug(bool v) { return Put(v); }
        public Settings directDownloadNetworkType(int[] v) { return Put(v); }
        public Settings supportMultiProcess(bool v) { return Put(v); }
    }

    [JavaClass("com.bytedance.sdk.openadsdk.AdSlot$Builder")]
    public class AdSlotBuilder : Settings
    {
        public Settings setCodeId(string v) { return Put(v); }
        public Settings setSupportDeepLink(bool v) { return Put(v); }
        public Settings setImageAcceptedSize(int width, int height) { return Put(width + "x" + height); }
        public Settings setRewardName(string v) { return Put(v); }
        public Settings setRewardAmount(int v) { return Put(v); }
        public Settings setUserID(string v) { return Put(v); }
        public Settings setMediaExtra(string v) { return Put(v); }
        public Settings setOrientation(int v) { return Put(v); }
    }

    [JavaClass("com.bytedance.sdk.openadsdk.TTAdSdk")]
    public static class TTAdSdk
    {
        static TTAdManager s_manager;

        public static TTAdManager init(Activity context, Settings config)
        {
            Debug.Log("[Pangle] init " + config.Get("appId") + " " + config.Get("appName"));
            return s_manager = new TTAdManager();
        }

        public static TTAdManager getAdManager() { return s_manager; }
    }

    public class TTAdManager
    {
        /// <summary>
        /// Does nothing in this stub, while the real manager asks the user for any permissions the
        /// SDK still lacks.
        /// </summary>
        public void requestPermissionIfNecessary(Activity context) { }
        public TTAdNative createAdNative(Activity context) { return new TTAdNative(); }
    }

    public class TTAdNative
    {
        public void loadBannerAd(Settings slot, AndroidJavaProxy l) { Load(slot, l, "banner", () => l.Invoke("onBannerAdLoad", new TTBannerAd())); }
        public void loadInteractionAd(Settings slot, AndroidJavaProxy l) { Load(slot, l, "interaction ad", () => l.Invoke("onInteractionAdLoad", new TTInteractionAd())); }
        /// <summary>
        /// The timeout is ignored here, so a slow load never times out as it can in the real SDK.
        /// </summary>
        public void loadSplashAd(Settings slot, AndroidJavaProxy l, int timeout) { Load(slot, l, "splash", () => l.Invoke("onSplashAdLoad", new TTSplashAd())); }

        public void loadRewardVideoAd(Settings slot, AndroidJavaProxy l)
        {
            Load(slot, l, "reward video", () => { l.Invoke("onRewardVideoAdLoad", new TTRewardVideoAd(slot)); l.Invoke("onRewardVideoCached"); });
        }

        public void loadFullScreenVideoAd(Settings slot, AndroidJavaProxy l)
        {
            Load(slot, l, "full-screen video", () => { l.Invoke("onFullScreenVideoAdLoad", new TTFullScreenVideoAd()); l.Invoke("onFullScreenVideoCached"); });
        }

        static void Load(Settings slot, AndroidJavaProxy l, string what, System.Action loaded)
        {
            AdSdk.Load("Pangle " + what + " " + slot.Get("setCodeId"), loaded, e => l.Invoke("onError", e.code, e.message));
        }
    }

    public class TTBannerAd
    {
        readonly View _view = new View("Pangle banner");

        /// <summary>
        /// Both settings are ignored in this stub, unlike the real banner, which rotates on that
        /// interval and reports dislike choices to the callback.
        /// </summary>
        public void setSlideIntervalTime(int ms) { }
        public void setShowDislikeIcon(AndroidJavaProxy callback) { }
        public View getBannerView() { return _view; }
    }

    public class TTInteractionAd
    {
        AndroidJavaProxy _l;

        public void setAdInteractionListener(AndroidJavaProxy l) { _l = l; }

        public void showInteractionAd(Activity activity) { AdSdk.Play("Pangle interaction ad", () => _l.Invoke("onAdShow"), () => _l.Invoke("onAdDismiss")); }
    }

    public class TTRewardVideoAd
    {
        readonly Settings _slot;
        AndroidJavaProxy _l;

        public TTRewardVideoAd(Settings slot) { _slot = slot; }

        public void setRewardAdInteractionListener(AndroidJavaProxy l) { _l = l; }

        public void showRewardVideoAd(Activity activity)
        {
            var amount = (int)_slot.values["setRewardAmount"];
            Action shown = () => _l.Invoke("onAdShow"), closed = () => _l.Invoke("onAdClose");
            AdSdk.PlayVideo("Pangle reward video", new[] { shown, () => _l.Invoke("onSkippedVideo"), closed }, shown, () => _l.Invoke("onVideoComplete"),
                () => _l.Invoke("onRewardVerify", true, amount, _slot.Get("setRewardName")), closed);
        }
    }

    public class TTFullScreenVideoAd
    {
        AndroidJavaProxy _l;

        public void setFullScreenVideoAdInteractionListener(AndroidJavaProxy l) { _l = l; }

        public void showFullScreenVideoAd(Activity activity)
        {
            AdSdk.Play("Pangle full-screen video", () => _l.Invoke("onAdShow"), () => _l.Invoke("onVideoComplete"), () => _l.Invoke("onAdClose"));
        }
    }

    /// <summary>Counts down once it has its listener.</summary>
    public class TTSplashAd
    {
        readonly View _view = new View("Pangle splash");

        public View getSplashView() { return _view; }

        public void setSplashInteractionListener(AndroidJavaProxy l)
        {
            AdSdk.Play("Pangle splash", () => l.Invoke("onAdShow", _view, 1), () => l.Invoke("onAdTimeOver"));
        }
    }
}
