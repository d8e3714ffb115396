// Stand-in for the OPPO SDKs: GameCenterSDK (init, and onExit whose dialog the user confirms), MobAdManager with its
// params builders, and the banner, interstitial, reward video and splash ads; each reports through its listener.
using System;
using UnityEngine;

namespace Android.Oppo
{
    [JavaClass("com.nearme.game.sdk.GameCenterSDK")]
    public class GameCenterSDK
    {
        static readonly GameCenterSDK s_instance = new GameCenterSDK();

        public static void init(string appSecret, Activity activity) { Debug.Log("[Oppo] game center init"); }

        public static GameCenterSDK getInstance() { return s_instance; }

        public void onExit(Activity activity, AndroidJavaProxy callback)
        {
            Debug.Log("[Oppo] exit dialog: confirmed");
            callback.Invoke("exitGame");
        }
    }

    [JavaClass("com.oppo.mobad.api.MobAdManager")]
    public class MobAdManager
    {
        static readonly MobAdManager s_instance = new MobAdManager();

        public static MobAdManager getInstance() { return s_instance; }

        public void init(Activity activity, string appId, Settings initParams) { Debug.Log("[Oppo] ads init " + appId); }
    }

    [JavaClass("com.oppo.mobad.api.InitParams$Builder")]
    public class InitParamsBuilder : Settings
    {
        public Settings setDebug(bool v) { return Put(v); }
    }

    [JavaClass("com.oppo.mobad.api.params.RewardVideoAdParams$Builder")]
    public class RewardVideoAdParamsBuilder : Settings
    {
        public Settings setFetchTimeout(long ms) { return Put(ms); }
    }

    [JavaClass("com.oppo.mobad.api.params.SplashAdParams$Builder")]
    public class SplashAdParamsBuilder : Settings
    {
        public Settings setFetchTimeout(long ms) { return Put(ms); }
        public Settings setShowPreLoadPage(bool v) { return Put(v); }
        public Settings setTitle(string v) { return Put(v); }
        public Settings setDesc(string v) { return Put(v); }
    }

    [JavaClass("com.oppo.mobad.api.ad.BannerAd")]
    public class BannerAd
    {
        readonly View _view;
        AndroidJavaProxy _l;

        public BannerAd(Activity activity, string id) { _view = new View("Oppo banner " + id); }

        public void setAdListener(AndroidJavaProxy l) { _l = l; }
        public View getAdView() { return _view; }

        public void loadAd()
        {
            AdSdk.Load(_view.name, () => { _l.Invoke("onAdReady"); _l.Invoke("onAdShow"); }, e => _l.Invoke("onAdFailed", e.message));
        }
    }

    [JavaClass("com.oppo.mobad.api.ad.InterstitialAd")]
    public class InterstitialAd
    {
        readonly string _id;
        AndroidJavaProxy _l;

        public InterstitialAd(Activity activity, string id) { _id = id; }

        public void setAdListener(AndroidJavaProxy l) { _l = l; }

        public void loadAd() { AdSdk.Load("Oppo interstitial " + _id, () => _l.Invoke("onAdReady"), e => _l.Invoke("onAdFailed", e.message)); }

        public void showAd() { AdSdk.Play("Oppo interstitial " + _id, () => _l.Invoke("onAdShow"), () => _l.Invoke("onAdClose")); }
    }

    [JavaClass("com.oppo.mobad.api.ad.RewardVideoAd")]
    public class RewardVideoAd
    {
        readonly string _id;
        readonly AndroidJavaProxy _l;
        bool _ready;

        public RewardVideoAd(Activity activity, string id, AndroidJavaProxy l)
        {
            _id = id;
            _l = l;
        }

        public void loadAd(Settings adParams)
        {
            AdSdk.Load("Oppo reward video " + _id, () => { _ready = true; _l.Invoke("onAdSuccess"); }, e => _l.Invoke("onAdFailed", e.message));
        }

        public bool isReady() { return _ready; }

        public void showAd()
        {
            _ready = false;
            Action started = () => _l.Invoke("onVideoPlayStart");
            AdSdk.PlayVideo("Oppo reward video " + _id, new[] { started, () => _l.Invoke("onVideoPlayClose", (long)(AdSdk.StepSeconds * 1000)) },
                started, () => _l.Invoke("onVideoPlayComplete"), () => _l.Invoke("onReward", (object)new object[0]),
                () => _l.Invoke("onVideoPlayClose", (long)(AdSdk.StepSeconds * 2000)));
        }
    }

    /// <summary>Fetches and shows over the activity's content as soon as it is built.</summary>
    [JavaClass("com.oppo.mobad.api.ad.SplashAd")]
    public class SplashAd
    {
        readonly View _view = new View("Oppo splash");

        public SplashAd(Activity activity, string id, AndroidJavaProxy l, Settings splashParams)
        {
            AdSdk.Load("Oppo splash " + id, () =>
            {
                activity.content.addView(_view, null);
                AdSdk.Play("Oppo splash " + id, () => l.Invoke("onAdShow"), () => l.Invoke("onAdDismissed"));
            }, e => l.Invoke("onAdFailed", e.message));
        }

        public void destroyAd()
        {
            if (_view.parent != null) _view.parent.removeView(_view);
        }
    }
}
