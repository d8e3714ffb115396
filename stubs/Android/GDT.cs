// Stand-in for the GDT (Tencent) ad SDK: the unified banner view, the reward video and the splash that loads and
// shows in the layout it is given; each reports through the listener the code gives it.
using System;
using UnityEngine;

namespace Android.GDT
{
    [JavaClass("com.qq.e.ads.banner2.UnifiedBannerView")]
    public class UnifiedBannerView : View
    {
        readonly AndroidJavaProxy _l;

        public UnifiedBannerView(Activity activity, string appId, string posId, AndroidJavaProxy l) : base("GDT banner " + posId) { _l = l; }

        public void setRefresh(int seconds) { }

        public void loadAD()
        {
            AdSdk.Load(name, () => { _l.Invoke("onADReceive"); _l.Invoke("onADExposure"); }, e => _l.Invoke("onNoAD", e));
        }
    }

    [JavaClass("com.qq.e.ads.rewardvideo.RewardVideoAD")]
    public class RewardVideoAD
    {
        const long ValidMillis = 30 * 60 * 1000;
        readonly AndroidJavaProxy _l;
        readonly string _posId;
        long _expireTimestamp;

        public RewardVideoAD(Activity activity, string appId, string posId, AndroidJavaProxy l)
        {
            _l = l;
            _posId = posId;
        }

        public void loadAD()
        {
            AdSdk.Load("GDT reward video " + _posId, () =>
            {
                _expireTimestamp = (long)(Time.unscaledTime * 1000) + ValidMillis;
                _l.Invoke("onADLoad");
                _l.Invoke("onVideoCached");
            }, e => _l.Invoke("onError", e));
        }

        public long getExpireTimestamp() { return _expireTimestamp; }

        public void showAD()
        {
            Action shown = () => { _l.Invoke("onADShow"); _l.Invoke("onADExpose"); }, closed = () => _l.Invoke("onADClose");
            AdSdk.PlayVideo("GDT reward video " + _posId, new[] { shown, closed }, shown, () => { _l.Invoke("onVideoComplete"); _l.Invoke("onReward"); }, closed);
        }
    }

    /// <summary>Fetches and shows in the container as soon as it is built.</summary>
    [JavaClass("com.qq.e.ads.splash.SplashAD")]
    public class SplashAD
    {
        public SplashAD(Activity activity, ViewGroup container, View skipContainer, string appId, string posId, AndroidJavaProxy l, int fetchDelay)
        {
            AdSdk.Load("GDT splash " + posId, () =>
            {
                container.addView(new View("GDT splash"), null);
                AdSdk.Play("GDT splash " + posId, () => { l.Invoke("onADPresent"); l.Invoke("onADExposure"); }, () => l.Invoke("onADDismissed"));
            }, e => l.Invoke("onNoAD", e));
        }
    }
}
