// Stand-in for the MeiZu (shenqi SQ) ad SDK: SQInit, the video and interstitial that load, report ready and show,
// the banner and full-screen splash that show in the layout they are given; each reports through its listener.
using System;
using UnityEngine;

namespace Android.MeiZu
{
    [JavaClass("com.shenqi.sqsdk.SQInit")]
    public static class SQInit
    {
        public static void setDebugModel(bool debug) { }

        public static void Init(Activity activity, string appId, AndroidJavaProxy listener)
        {
            Debug.Log("[MeiZu] init " + appId);
            JavaTime.After(AdSdk.LoadSeconds, () => listener.Invoke("onInit", 0, "ok"));
        }

        public static void destory() { Debug.Log("[MeiZu] destroyed"); }
    }

    [JavaClass("com.shenqi.sqsdk.SQVideo")]
    public class SQVideo
    {
        readonly AndroidJavaProxy _l;
        readonly string _id;
        bool _ready;

        public SQVideo(Activity activity, string id, AndroidJavaProxy l)
        {
            _l = l;
            _id = id;
        }

        public void fetcgedVideo()
        {
            AdSdk.Load("MeiZu video " + _id, () => { _ready = true; _l.Invoke("onVideoAdReady"); }, e => _l.Invoke("onVideoAdFailed", e.message));
        }

        public bool isVideoReady() { return _ready; }

        public void playVideoAd(Activity activity)
        {
            _ready = false;
            Action closed = () => _l.Invoke("onVideoAdClose");
            AdSdk.PlayVideo("MeiZu video " + _id, new[] { closed }, () => _l.Invoke("onVideoAdPlayComplete"), closed);
        }

        public void onDestory() { _ready = false; }
    }

    [JavaClass("com.shenqi.sqsdk.SQInterstitial")]
    public class SQInterstitial
    {
        readonly AndroidJavaProxy _l;
        readonly string _id;
        bool _ready;

        public SQInterstitial(Activity activity, string adId, string id, AndroidJavaProxy l)
        {
            _l = l;
            _id = id;
        }

        public void loadInterstitialAd()
        {
            AdSdk.Load("MeiZu interstitial " + _id, () => { _ready = true; _l.Invoke("onInterstitialAdReady"); }, e => _l.Invoke("onInterstitialAdFailed", e.message));
        }

        public bool isInterstitialAdReady() { return _ready; }

        public void showInterstitialAd(Activity activity)
        {
            _ready = false;
            AdSdk.Play("MeiZu interstitial " + _id, () => _l.Invoke("onInterstitialAdShow"), () => _l.Invoke("onInterstitialAdClose"));
        }

        public void onDestory() { _ready = false; }
    }

    [JavaClass("com.shenqi.sqsdk.SQBanner")]
    public class SQBanner
    {
        readonly View _view = new View("MeiZu banner");

        public SQBanner(Activity activity, string id, FrameLayout container, AndroidJavaProxy l)
        {
            AdSdk.Load("MeiZu banner " + id, () => { container.addView(_view, null); l.Invoke("onAdShow"); }, e => l.Invoke("onAdError", e.message));
        }

        public void onDestory()
        {
            if (_view.parent != null) _view.parent.removeView(_view);
        }
    }

    [JavaClass("com.shenqi.sqsdk.SQFullScreen")]
    public class SQFullScreen
    {
        readonly View _view = new View("MeiZu splash");

        public SQFullScreen(Activity activity, FrameLayout container, string id, AndroidJavaProxy l, long duration)
        {
            AdSdk.Load("MeiZu splash " + id, () =>
            {
                container.addView(_view, null);
                AdSdk.Play("MeiZu splash " + id, () => l.Invoke("onFullScreenAdShow"), () => l.Invoke("onFullScreenAdDismiss"));
            }, e => l.Invoke("onFullScreenAdFailed", e.message));
        }

        public void onDestory()
        {
            if (_view.parent != null) _view.parent.removeView(_view);
        }
    }
}
