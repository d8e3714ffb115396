// Stand-in for the SSP mediation SDK (TAdManager, the banner, interstitial and splash ads with their request body and
// listener wrapper, the TAdView container) and Google Mobile Ads' rewarded video; each reports through its listener.
using System;
using UnityEngine;

namespace Android.SSP
{
    [JavaClass("com.zero.mediation.config.TAdManager$AdConfigBuilder")]
    public class AdConfigBuilder : Settings
    {
        public Settings setAppToken(string v) { return Put(v); }
        public Settings setAppId(string v) { return Put(v); }
        public Settings setDebug(bool v) { return Put(v); }
        public Settings enableTrack(bool v) { return Put(v); }
    }

    [JavaClass("com.zero.mediation.config.TAdManager")]
    public static class TAdManager
    {
        public static void init(Activity activity, Settings config) { Debug.Log("[SSP] init " + config.Get("setAppId")); }
    }

    [JavaClass("com.xm.tgdzz.ssplistenerwraper.TAdAllianceListenerWraper")]
    public class TAdAllianceListenerWraper
    {
        public readonly AndroidJavaProxy listener;

        public TAdAllianceListenerWraper(AndroidJavaProxy listener) { this.listener = listener; }
    }

    [JavaClass("com.zero.common.bean.TAdRequestBody$AdRequestBodyBuild")]
    public class AdRequestBodyBuild : Settings
    {
        public Settings showInterstitialAdByApk(bool v) { return Put(v); }
        public Settings setAllianceListener(TAdAllianceListenerWraper v) { return Put(v); }
    }

    [JavaClass("com.zero.mediation.ad.view.TAdView")]
    public class TAdView : ViewGroup
    {
        public TAdView(Activity activity) : base("TAdView") { }
    }

    /// <summary>What the SSP ads share: the request body, whose listener hears the load.</summary>
    public abstract class TAd
    {
        protected readonly string _id;
        protected bool _ready;
        Settings _body;

        protected TAd(string id) { _id = id; }

        protected AndroidJavaProxy Listener { get { return ((TAdAllianceListenerWraper)_body.values["setAllianceListener"]).listener; } }

        public void setRequestBody(Settings body) { _body = body; }

        public void loadAd()
        {
            AdSdk.Load("SSP " + GetType().Name + " " + _id, () => { _ready = true; Listener.Invoke("onAllianceLoad"); }, e => Listener.Invoke("onAllianceError", e));
        }
    }

    [JavaClass("com.zero.mediation.ad.TBannerAd")]
    public class TBannerAd : TAd
    {
        public TBannerAd(Activity activity, string id, int count) : base(id) { }

        public bool canShow() { return _ready; }

        public void show(ViewGroup container)
        {
            container.addView(new View("SSP banner " + _id), null);
            AdSdk.Play("SSP banner " + _id, () => Listener.Invoke("onShow"));
        }
    }

    [JavaClass("com.zero.mediation.ad.TInterstitialAd")]
    public class TInterstitialAd : TAd
    {
        public TInterstitialAd(Activity activity, string id) : base(id) { }

        public void show() { AdSdk.Play("SSP interstitial " + _id, () => Listener.Invoke("onShow"), () => Listener.Invoke("onClosed")); }
    }

    [JavaClass("com.zero.mediation.ad.TSplashAd")]
    public class TSplashAd : TAd
    {
        AndroidJavaProxy _skip;

        public TSplashAd(Activity activity, string id) : base(id) { }

        public void setOnSkipListener(AndroidJavaProxy l) { _skip = l; }

        public void showAd(ViewGroup container)
        {
            container.addView(new View("SSP splash " + _id), null);
            AdSdk.Play("SSP splash " + _id, () => Listener.Invoke("onShow"), () => { _skip.Invoke("onTimeReach"); Listener.Invoke("onClosed"); });
        }
    }

    [JavaClass("com.google.android.gms.ads.MobileAds")]
    public static class MobileAds
    {
        static Activity s_activity;
        static RewardedVideoAd s_rewardedVideoAd;

        public static void initialize(Activity activity, string appId) { Debug.Log("[AdMob] init " + appId); }

        /// <summary>One rewarded video per activity.</summary>
        public static RewardedVideoAd getRewardedVideoAdInstance(Activity activity)
        {
            if (s_activity != activity)
            {
                s_activity = activity;
                s_rewardedVideoAd = new RewardedVideoAd();
            }
            return s_rewardedVideoAd;
        }
    }

    [JavaClass("com.google.android.gms.ads.AdRequest$Builder")]
    public class AdRequestBuilder : Settings { }

    public class RewardItem { }

    public class RewardedVideoAd
    {
        AndroidJavaProxy _l;
        string _id;

        public void setRewardedVideoAdListener(AndroidJavaProxy l) { _l = l; }

        public void loadAd(string id, Settings request)
        {
            _id = id;
            AdSdk.Load("AdMob rewarded video " + id, () => _l.Invoke("onRewardedVideoAdLoaded"), e => _l.Invoke("onRewardedVideoAdFailedToLoad", e.code));
        }

        public void show()
        {
            Action opened = () => { _l.Invoke("onRewardedVideoAdOpened"); _l.Invoke("onRewardedVideoStarted"); }, closed = () => _l.Invoke("onRewardedVideoAdClosed");
            AdSdk.PlayVideo("AdMob rewarded video " + _id, new[] { opened, closed }, opened,
                () => { _l.Invoke("onRewardedVideoCompleted"); _l.Invoke("onRewarded", new RewardItem()); }, closed);
        }
    }
}
