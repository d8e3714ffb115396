/*
 * Loads a KuaiXiao splash ad and shows it full screen over the Unity view. Loading builds the slot
 * once and requests a splash with SplashDuration as the extra argument, and a timeout is reported
 * as an error with code -1. Showing wraps the SDK's splash view in a new layout on the UI thread
 * and attaches the interaction listener. A skip reports Skipped and reaching the end of its time
 * reports Finished. Hide only sets the layout to gone.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXSplashAd : KXBaseAd
    {
        public const int SplashWidth = 1080;
        public const int SplashHeight = 1920;
        /// <summary>
        /// Passed to loadSplashAd as the argument after the listener.
        /// </summary>
        public const int SplashDuration = 2000;

        private AndroidJavaObject _relativeLayout;

        public KXSplashAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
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
                    builder.Call<AndroidJavaObject>("setImageAcceptedSize", SplashWidth, SplashHeight);
                    _ttAdSlot = builder.Call<AndroidJavaObject>("build");
                }
                // Each request gets a new load listener that points back to this ad.
                _androidNative.ttAdNative.Call("loadSplashAd", _ttAdSlot, new AdLoadListener(this), SplashDuration);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Each show creates and attaches a new full-screen layout, taking the earlier one and the
        /// splash view in it out of the view tree first.
        /// </summary>
        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                var activity = _androidNative.activity;
                // Show needs a completed load, because _nativeAdObject is used without a null
                // check.
                AndroidJavaObject splashView = _nativeAdObject.Call<AndroidJavaObject>("getSplashView");
                AndroidJavaObject resources = activity.Call<AndroidJavaObject>("getResources");
                int contentId = resources.Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", contentId);
                if (_relativeLayout != null)
                {
                    content.Call("removeView", _relativeLayout);
                    // Android refuses to add a view that already has a parent, so the splash view
                    // is detached from the old layout before it goes into the new one.
                    _relativeLayout.Call("removeView", splashView);
                }
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                AndroidJavaObject lp = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                content.Call("addView", _relativeLayout, lp);

                AndroidJavaObject lp2 = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                // The splash view fills the layout and is centred in it.
                lp2.Call("addRule", AndroidConstants.CENTER_IN_PARENT);
                _relativeLayout.Call("addView", splashView, lp2);

                // The listener is set after the view is attached, inside the same UI-thread
                // runnable.
                _nativeAdObject.Call("setSplashInteractionListener", new UserInteractionListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// This class overrides Hide itself rather than HideNativeAd. It leaves the layout attached
        /// and only sets it to gone, and a hide before any show does nothing.
        /// </summary>
        public override void Hide()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }

        class AdLoadListener : AndroidJavaProxy
        {
            KXSplashAd _splashAd;
            public AdLoadListener(KXSplashAd splashAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$SplashAdListener")
            {
                _splashAd = splashAd;
            }

            void onError(int code, String message)
            {
                HandleNativeAdError(_splashAd, code, message);
            }

            void onTimeout()
            {
                // A timeout carries no SDK code, so it is reported with -1 and the message
                // Timeout.
                HandleNativeAdError(_splashAd, -1, "Timeout.");
            }

            void onSplashAdLoad(AndroidJavaObject ttSplashAd)
            {
                HandleNativeAdLoaded(_splashAd, ttSplashAd);
            }
        }

        class UserInteractionListener : AndroidJavaProxy
        {
            KXSplashAd _splashAd;

            public UserInteractionListener(KXSplashAd splashAd) : base("com.bytedance.sdk.openadsdk.TTSplashAd$AdInteractionListener")
            {
                _splashAd = splashAd;
            }

            public void onAdClicked(AndroidJavaObject view, int type)
            {
            }

            public void onAdShow(AndroidJavaObject view, int type)
            {

            }

            public void onAdSkip()
            {
                HandleNativeAdResult(_splashAd, AdResult.Skipped);
            }

            /// <summary>
            /// Running out the splash time counts as Finished, while clicks and shows send nothing.
            /// </summary>
            public void onAdTimeOver()
            {
                HandleNativeAdResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
