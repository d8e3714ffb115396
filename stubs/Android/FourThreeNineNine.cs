// Stand-in for the 4399 AdUnion SDK: init, banner, interstitial and video ads that load when built, and the splash
// that loads into the layout it is given; each reports through the listener the code gives it.
using System;
using UnityEngine;

namespace Android.FourThreeNineNine
{
    [JavaClass("com.mob4399.adunion.AdUnionSDK")]
    public static class AdUnionSDK
    {
        public static void init(Activity activity, string appId, AndroidJavaProxy listener)
        {
            Debug.Log("[4399] init " + appId);
            // Init always succeeds here, even while a test has loads fail; the real SDK can report
            // failure through the listener's onFailed.
            JavaTime.After(AdSdk.LoadSeconds, () => listener.Invoke("onSucceed"));
        }
    }

    [JavaClass("com.mob4399.adunion.AdUnionBanner")]
    public class AdUnionBanner : View
    {
        public AdUnionBanner() : base("4399 banner") { }

        public void loadBanner(Activity activity, string id, AndroidJavaProxy l)
        {
            AdSdk.Load("4399 banner " + id, () => l.Invoke("onBannerLoaded", this), e => l.Invoke("onBannerFailed", e.message));
        }
    }

    [JavaClass("com.mob4399.adunion.AdUnionInterstitial")]
    public class AdUnionInterstitial
    {
        readonly AndroidJavaProxy _l;
        readonly string _id;

        public AdUnionInterstitial(Activity activity, string id, AndroidJavaProxy l)
        {
            _l = l;
            _id = id;
            AdSdk.Load("4399 interstitial " + id, () => l.Invoke("onInterstitialLoaded"), e => l.Invoke("onInterstitialLoadFailed", e.message));
        }

        public void show() { AdSdk.Play("4399 interstitial " + _id, () => _l.Invoke("onInterstitialClosed")); }
    }

    [JavaClass("com.mob4399.adunion.AdUnionVideo")]
    public class AdUnionVideo
    {
        readonly AndroidJavaProxy _l;
        readonly string _id;

        public AdUnionVideo(Activity activity, string id, AndroidJavaProxy l)
        {
            _l = l;
            _id = id;
            AdSdk.Load("4399 video " + id, () => l.Invoke("onVideoAdLoaded"), e => l.Invoke("onVideoAdFailed", e.message));
        }

        public void show()
        {
            Action shown = () => _l.Invoke("onVideoAdShow"), closed = () => _l.Invoke("onVideoAdClosed");
            AdSdk.PlayVideo("4399 video " + _id, new[] { shown, closed }, shown, () => _l.Invoke("onVideoAdComplete"), closed);
        }
    }

    [JavaClass("com.mob4399.adunion.AdUnionSplash")]
    public class AdUnionSplash
    {
        public void loadSplashAd(Activity activity, ViewGroup container, string id, AndroidJavaProxy l)
        {
            AdSdk.Load("4399 splash " + id, () =>
            {
                container.addView(new View("4399 splash"), null);
                AdSdk.Play("4399 splash " + id, () => l.Invoke("onSplashExposure"), () => l.Invoke("onSplashDismissed"));
            }, e => l.Invoke("onSplashLoadFailed", e.message));
        }
    }
}
