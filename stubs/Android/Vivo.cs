// Stand-in for the Vivo SDKs: VivoUnionSDK (init, and exit whose dialog the user confirms), VivoAdManager, the params
// builders, and the banner, interstitial, splash and video ads; each reports through its listener. The splash keeps
// its view in the private field mSplashContainerView, which the code reaches by Java reflection.
using System;
using UnityEngine;

namespace Android.Vivo
{
    [JavaClass("com.vivo.unionsdk.open.VivoUnionSDK")]
    public static class VivoUnionSDK
    {
        public static void initSdk(Activity activity, string appId, bool debug) { Debug.Log("[Vivo] union init " + appId); }

        public static void exit(Activity activity, AndroidJavaProxy callback)
        {
            Debug.Log("[Vivo] exit dialog: confirmed");
            callback.Invoke("onExitConfirm");
        }
    }

    [JavaClass("com.vivo.mobilead.manager.VivoAdManager")]
    public class VivoAdManager
    {
        static readonly VivoAdManager s_instance = new VivoAdManager();

        public static VivoAdManager getInstance() { return s_instance; }

        public void init(Activity activity, string appId) { Debug.Log("[Vivo] ads init " + appId); }
    }

    public class AdParamsBuilder : Settings
    {
        public AdParamsBuilder(string posId) { Put(posId, "posId"); }

        public Settings setGameId(string v) { return Put(v); }
    }

    [JavaClass("com.vivo.mobilead.banner.BannerAdParams$Builder")]
    public class BannerAdParamsBuilder : AdParamsBuilder
    {
        public BannerAdParamsBuilder(string posId) : base(posId) { }
    }

    [JavaClass("com.vivo.mobilead.interstitial.InterstitialAdParams$Builder")]
    public class InterstitialAdParamsBuilder : AdParamsBuilder
    {
        public InterstitialAdParamsBuilder(string posId) : base(posId) { }
    }

    [JavaClass("com.vivo.mobilead.video.VideoAdParams$Builder")]
    public class VideoAdParamsBuilder : AdParamsBuilder
    {
        public VideoAdParamsBuilder(string posId) : base(posId) { }
    }

    [JavaClass("com.vivo.mobilead.splash.SplashAdParams$Builder")]
    public class SplashAdParamsBuilder : AdParamsBuilder
    {
        public SplashAdParamsBuilder(string posId) : base(posId) { }

        public Settings setFetchTimeout(int ms) { return Put(ms); }
        public Settings setAppTitle(string v) { return Put(v); }
        public Settings setAppDesc(string v) { return Put(v); }
    }

    /// <summary>Loads as soon as it is built; its view is there from the start and fills when loaded.</summary>
    [JavaClass("com.vivo.mobilead.banner.VivoBannerAd")]
    public class VivoBannerAd
    {
        readonly View _view;

        public VivoBannerAd(Activity activity, Settings adParams, AndroidJavaProxy l)
        {
            _view = new View("Vivo banner " + adParams.Get("posId"));
            AdSdk.Load(_view.name, () => { l.Invoke("onAdReady"); l.Invoke("onAdShow"); }, e => l.Invoke("onAdFailed", e));
        }

        public View getAdView() { return _view; }
        public void destroy() { if (_view.parent != null) _view.parent.removeView(_view); }
    }

    [JavaClass("com.vivo.mobilead.interstitial.VivoInterstitialAd")]
    public class VivoInterstitialAd
    {
        readonly string _posId;
        readonly AndroidJavaProxy _l;

        public VivoInterstitialAd(Activity activity, Settings adParams, AndroidJavaProxy l)
        {
            _posId = adParams.Get("posId");
            _l = l;
        }

        public void load() { AdSdk.Load("Vivo interstitial " + _posId, () => _l.Invoke("onAdReady"), e => _l.Invoke("onAdFailed", e)); }

        public void showAd() { AdSdk.Play("Vivo interstitial " + _posId, () => _l.Invoke("onAdShow"), () => _l.Invoke("onAdClosed")); }
    }

    /// <summary>Fetches and shows over the activity's content as soon as it is built.</summary>
    [JavaClass("com.vivo.mobilead.splash.VivoSplashAd")]
    public class VivoSplashAd
    {
        private readonly View mSplashContainerView = new View("Vivo splash");

        public VivoSplashAd(Activity activity, AndroidJavaProxy l, Settings adParams)
        {
            AdSdk.Load("Vivo splash " + adParams.Get("posId"), () =>
            {
                activity.content.addView(mSplashContainerView, null);
                AdSdk.Play("Vivo splash", () => l.Invoke("onADPresent"), () => l.Invoke("onADDismissed"));
            }, e => l.Invoke("onNoAD", e));
        }

        public Class getClass() { return new Class(GetType()); }
    }

    [JavaClass("com.vivo.mobilead.video.VivoVideoAd")]
    public class VivoVideoAd
    {
        readonly string _posId;
        readonly AndroidJavaProxy _l;

        public VivoVideoAd(Activity activity, Settings adParams, AndroidJavaProxy l)
        {
            _posId = adParams.Get("posId");
            _l = l;
        }

        public void loadAd()
        {
            AdSdk.Load("Vivo video " + _posId, () => _l.Invoke("onAdLoad", new VideoADResponse(_posId, _l)), e => _l.Invoke("onAdFailed", e.message));
        }
    }

    public class VideoADResponse
    {
        readonly string _posId;
        readonly AndroidJavaProxy _l;

        public VideoADResponse(string posId, AndroidJavaProxy l)
        {
            _posId = posId;
            _l = l;
        }

        public string getVideoUrl() { return "https://video.example/" + _posId + ".mp4"; }

        public void playVideoAD(Activity activity)
        {
            Action started = () => _l.Invoke("onVideoStart");
            AdSdk.PlayVideo("Vivo video " + _posId, new[] { started, () => _l.Invoke("onVideoClose", 1000) },
                started, () => _l.Invoke("onVideoCompletion"), () => _l.Invoke("onVideoCloseAfterComplete"));
        }
    }
}
