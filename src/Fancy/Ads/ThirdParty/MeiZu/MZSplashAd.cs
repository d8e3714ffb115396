/*
 * Shows a full-screen splash by adding a full-screen overlay to the activity's content view and
 * giving a frame inside it to the SDK's full-screen object, with SplashDuration as that object's
 * last constructor argument. Creating the SDK object is what leads to display, so load does the
 * work and ShowNativeAd is empty. FullScreenListener reports the ad as loaded when it is shown,
 * errors with code -1, and dismissal as Finished. Hide sets the overlay to Gone on the UI thread.
 * Destroy in the base class calls the destroy function set in the constructor.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZSplashAd : MZBaseAd
    {
        /// <summary>
        /// Passed to the SDK full-screen constructor as a long.
        /// </summary>
        public const long SplashDuration = 5000L;

        /// <summary>
        /// The overlay is kept so HideNativeAd can reach it. This class only hides it and never
        /// removes it from the content view.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public MZSplashAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
            _nativeDestroyFunction = "onDestory";
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // As with the banner, the id of Android's "content" root view is resolved so the
                // overlay sits over the game's view.
                int resouceId = _androidNative.activity.Call<AndroidJavaObject>("getResources").Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject contentView = _androidNative.activity.Call<AndroidJavaObject>("findViewById", resouceId);

                // Unlike the banner, a load here does not detach any earlier overlay before adding
                // a new one.
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", _androidNative.activity);
                AndroidJavaObject relativeParam = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                contentView.Call("addView", _relativeLayout, relativeParam);

                AndroidJavaObject frameLayout = new AndroidJavaObject("android.widget.FrameLayout", _androidNative.activity);
                // This frame fills the whole overlay, whereas the banner frame is aligned to the
                // bottom.
                AndroidJavaObject frameParam = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                _relativeLayout.Call("addView", frameLayout, frameParam);
                _nativeAdObject = new AndroidJavaObject("com.shenqi.sqsdk.SQFullScreen", _androidNative.activity,
                    frameLayout, _adId, new FullScreenListener(this), SplashDuration);
            };
            _androidNative.RunOnUIThread(r);
        }

        /// <summary>
        /// Empty because the SDK object created in LoadNativeAd displays the ad itself.
        /// </summary>
        protected override void ShowNativeAd()
        {
        }

        protected override void HideNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // Checked inside the runnable, so a hide queued after a load sees the overlay that
                // load created.
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                }
            };
            _androidNative.RunOnUIThread(r);
        }

        private class FullScreenListener : AndroidJavaProxy
        {
            private MZSplashAd _splashAd;

            public FullScreenListener(MZSplashAd ad) : base("com.shenqi.sdk.listener.FullScreenListener")
            {
                _splashAd = ad;
            }

            /// <summary>
            /// Loaded is reported when the SDK shows the ad, not when it is created.
            /// </summary>
            void onFullScreenAdShow()
            {
                HandleNativeAdLoaded(_splashAd, _splashAd._nativeAdObject);
            }

            void onFullScreenAdFailed(string message)
            {
                HandleNativeAdError(_splashAd, -1, message);
            }

            void onFullScreenAdDismiss()
            {
                HandleNativeAdResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
