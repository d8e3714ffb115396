// Stand-in for the Mul network's Java side: FacebookSdk's application id and CoreMain, which caches one interstitial
// and one reward video, shows them (reporting through IntAdCallBack and RewardAdCallBack), caches again after each
// show, and puts banners in the layout it is given.
using System;
using UnityEngine;

namespace Android.Mul
{
    [JavaClass("com.facebook.FacebookSdk")]
    public static class FacebookSdk
    {
        public static string applicationId;

        public static void setApplicationId(string id) { applicationId = id; }
    }

    [JavaClass("com.unapp.shelln.coren.CoreMain")]
    public static class CoreMain
    {
        static Activity s_activity;
        static bool s_loading;
        static bool s_intCached;
        static bool s_rwCached;

        static CoreMain() { Engine.onReset += () => { s_activity = null; s_loading = s_intCached = s_rwCached = false; }; }

        public static void init(Activity activity)
        {
            s_activity = activity;
            Debug.Log("[Mul] CoreMain.init, Facebook app " + FacebookSdk.applicationId);
        }

        public static void cacheAd()
        {
            if (s_activity == null) throw new InvalidOperationException("CoreMain.init was not called.");
            if (s_loading || s_intCached && s_rwCached) return;
            s_loading = true;
            AdSdk.Load("Mul interstitial and reward video",
                () => { s_loading = false; s_intCached = s_rwCached = true; },
                e => { s_loading = false; Debug.Log("[Mul] no ad: " + e.toString()); });
        }

        public static bool isCatchIntAd() { return s_intCached; }

        public static void showIntAd(Activity activity, AndroidJavaProxy callback)
        {
            if (!s_intCached) { Debug.Log("[Mul] no interstitial cached"); return; }
            s_intCached = false;
            AdSdk.Play("Mul interstitial", () => callback.Invoke("onDisplayed"), () => { callback.Invoke("onClosed"); cacheAd(); });
        }

        public static void showRwAd(Activity activity, AndroidJavaProxy callback)
        {
            if (!s_rwCached) { Debug.Log("[Mul] no reward video cached"); return; }
            s_rwCached = false;
            Action displayed = () => callback.Invoke("onVideoAdDisplayed"), closed = () => { callback.Invoke("onVideoAdClosed"); cacheAd(); };
            AdSdk.PlayVideo("Mul reward video", new[] { displayed, closed }, displayed, () => callback.Invoke("onVideoAdReward"), closed);
        }

        public static void showBannerAd(FrameLayout container)
        {
            container.addView(new View("Mul banner"), null);
            Debug.Log("[AdSdk] showing Mul banner");
        }
    }
}
