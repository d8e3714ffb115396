/*
 * Loads and shows a ByteDance full-screen video ad. LoadNativeAd builds the slot once, requests
 * the video on the UI thread and sends success or error to the shared AndroidAd handlers.
 * ShowNativeAd registers an interaction listener and then shows the ad over the stored activity,
 * both on the UI thread. A completed video reports Finished and a skipped one reports Skipped,
 * while the show, click and close callbacks report nothing.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    public class BDFullScreenVideoAd : BDBaseAd
    {
        public BDFullScreenVideoAd(BDAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // The slot is built once with a 1080x1920 accepted size and kept, so a later load
                // only repeats the request.
                if (_ttAdSlot == null)
                {
                    // 创建广告位
                    var adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    adSlotBuilder.Call<AndroidJavaObject>("setOrientation", 1);
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }

                // 请求广告
                _androidNative.ttAdNative.Call("loadFullScreenVideoAd", _ttAdSlot, new AdLoadListener(this));
            });

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // _nativeAdObject is read when the posted runnable runs, so it needs a completed
                // load. A new listener is set before each show so that this showing's completion
                // and skip callbacks reach it.
                _nativeAdObject.Call("setFullScreenVideoAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showFullScreenVideoAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        private class AdLoadListener : AndroidJavaProxy
        {
            private readonly BDFullScreenVideoAd _fullScreenVideoAd;

            public AdLoadListener(BDFullScreenVideoAd fullScreenVideoAd) :
                base("com.bytedance.sdk.openadsdk.TTAdNative$FullScreenVideoAdListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }

            private void onError(int code, string message)
            {
                AndroidAd.HandleNativeAdError(_fullScreenVideoAd, code, message);
            }

            private void onFullScreenVideoAdLoad(AndroidJavaObject ttFullScreenVideoAd)
            {
                AndroidAd.HandleNativeAdLoaded(_fullScreenVideoAd, ttFullScreenVideoAd);
            }

            /// <summary>
            /// Caching is only logged and reports nothing to AndroidAd.
            /// </summary>
            private void onFullScreenVideoCached()
            {
                Debug.Log("onFullScreenVideoCached");
            }
        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            private BDFullScreenVideoAd _fullScreenVideoAd;

            public UserInteractionListener(BDFullScreenVideoAd fullScreenVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTFullScreenVideoAd$FullScreenVideoAdInteractionListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }

            public void onAdShow()
            {
            }

            public void onAdVideoBarClick()
            {
            }

            /// <summary>
            /// Closing reports no result; only completion or skipping does.
            /// </summary>
            public void onAdClose()
            {
            }

            public void onVideoComplete()
            {
                AndroidAd.HandleNativeAdResult(_fullScreenVideoAd, AdResult.Finished);
            }

            public void onSkippedVideo()
            {
                AndroidAd.HandleNativeAdResult(_fullScreenVideoAd, AdResult.Skipped);
            }
        }
    }
}
