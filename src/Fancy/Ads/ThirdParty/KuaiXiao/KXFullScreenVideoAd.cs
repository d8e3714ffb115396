/*
 * Loads and plays a KuaiXiao full-screen video. Loading builds the ad slot once and requests an ad
 * on the UI thread, and the load listener reports either an error or the loaded SDK object.
 * Showing attaches an interaction listener and then starts playback. That listener turns a
 * finished video into Finished and a skip into Skipped.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXFullScreenVideoAd : KXBaseAd
    {
        public KXFullScreenVideoAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    builder.Call<AndroidJavaObject>("setCodeId", _adId);
                    builder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    // The slot requests 1080 by 1920 images.
                    builder.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    builder.Call<AndroidJavaObject>("setOrientation", 1);
                    _ttAdSlot = builder.Call<AndroidJavaObject>("build");
                }
                // Each request gets a new load listener that points back to this ad.
                _androidNative.ttAdNative.Call("loadFullScreenVideoAd", _ttAdSlot, new AdLoadListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Show needs a finished load, because _nativeAdObject is used without a null
                // check. A fresh interaction listener is attached before each playback so its
                // callbacks reach this ad.
                _nativeAdObject.Call("setFullScreenVideoAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showFullScreenVideoAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        class AdLoadListener : AndroidJavaProxy
        {
            KXFullScreenVideoAd _fullScreenVideoAd;

            public AdLoadListener(KXFullScreenVideoAd fullScreenVideoAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$FullScreenVideoAdListener")
            {
                _fullScreenVideoAd = fullScreenVideoAd;
            }

            void onError(int code, String message)
            {
                HandleNativeAdError(_fullScreenVideoAd, code, message);
            }

            /// <summary>
            /// Loaded is reported when the ad object arrives, while the separate cache callback is
            /// only logged.
            /// </summary>
            void onFullScreenVideoAdLoad(AndroidJavaObject ttFullScreenVideoAd)
            {
                HandleNativeAdLoaded(_fullScreenVideoAd, ttFullScreenVideoAd);
            }

            void onFullScreenVideoCached()
            {
                Debug.Log("onFullScreenVideoCached");
            }
        }

        class UserInteractionListener : AndroidJavaProxy
        {
            KXFullScreenVideoAd _fullScreenVideoAd;

            public UserInteractionListener(KXFullScreenVideoAd fullScreenVideoAd) : base("com.bytedance.sdk.openadsdk.TTFullScreenVideoAd$FullScreenVideoAdInteractionListener")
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
            /// Closing sends no result of its own; the result comes from completion or a skip.
            /// </summary>
            public void onAdClose()
            {
            }

            public void onVideoComplete()
            {
                HandleNativeAdResult(_fullScreenVideoAd, AdResult.Finished);
            }

            public void onSkippedVideo()
            {
                HandleNativeAdResult(_fullScreenVideoAd, AdResult.Skipped);
            }
        }
    }
}
