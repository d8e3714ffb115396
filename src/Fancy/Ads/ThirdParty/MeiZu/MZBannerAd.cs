/*
 * Shows a bottom-aligned banner by inserting its own overlay into the activity's content view and
 * handing a frame inside that overlay to the SDK's banner object. Load, show and hide each queue
 * their view work onto the UI thread, so their effects happen after the call returns. Show and
 * hide only toggle the overlay's visibility and never reload or destroy the banner. BannerListener
 * feeds SDK events into the base class handlers: a shown banner counts as loaded, and an error is
 * reported with code -1.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZBannerAd : MZBaseAd
    {
        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        /// <summary>
        /// The frame the SDK renders into. It is replaced on each load.
        /// </summary>
        private AndroidJavaObject _frameLayout;
        /// <summary>
        /// Overlay covering the content view. It is null until the first queued load has run, and
        /// show and hide test it for that reason.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public MZBannerAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
            // With this set, the base class Destroy calls this method on the native banner before
            // dropping its references.
            _nativeDestroyFunction = "onDestory";
        }

        /// <summary>
        /// Each load adds a new overlay to the content view and creates a new SQBanner, in place of
        /// the earlier overlay and banner.
        /// </summary>
        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                AndroidJavaObject activity = _androidNative.activity;
                AndroidJavaObject resouceJavaObject = activity.Call<AndroidJavaObject>("getResources");
                // Resolves the id of Android's "content" root view, so the overlay can be added on
                // top of the game's view.
                int resouceId = resouceJavaObject.Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject contentView = activity.Call<AndroidJavaObject>("findViewById", resouceId);

                // A non-null overlay means an earlier load has run and _nativeAdObject holds that
                // load's banner, so both can be torn down here.
                if (_relativeLayout != null)
                {
                    contentView.Call("removeView", _relativeLayout);
                    _nativeAdObject.Call(_nativeDestroyFunction);
                }
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);

                // The content view is a FrameLayout, so the overlay takes FrameLayout params and
                // fills it.
                AndroidJavaObject relativeParam = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);

                contentView.Call("addView", _relativeLayout, relativeParam);

                _frameLayout = new AndroidJavaObject("android.widget.FrameLayout", activity);

                // Full width, wrap height, pinned to the bottom.
                AndroidJavaObject frameParam = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, WRAP_CONTENT);
                frameParam.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);

                _relativeLayout.Call("addView", _frameLayout, frameParam);

                // The SDK renders into _frameLayout. Loaded and errors come back later through
                // BannerListener.
                _nativeAdObject = new AndroidJavaObject("com.shenqi.sqsdk.SQBanner", activity, _adId, _frameLayout, new BannerListener(this));
            };
            _androidNative.RunOnUIThread(r);
        }

        /// <summary>
        /// The null test runs on the calling thread. A show requested right after a load, before
        /// the queued load has run, therefore only logs.
        /// </summary>
        protected override void ShowNativeAd()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable r = delegate
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                };
                _androidNative.RunOnUIThread(r);
            }
            else
            {
                Debug.Log("Banner is not prepared.");
            }
        }

        /// <summary>
        /// Gone, rather than hidden, makes the overlay take no layout space while hidden.
        /// </summary>
        protected override void HideNativeAd()
        {
            if (_relativeLayout == null) Debug.Log("relative layout == null");
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable r = delegate
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                };
                _androidNative.RunOnUIThread(r);
            }
        }

        /// <summary>
        /// Proxy for the SDK banner listener interface. Click and close are only logged.
        /// </summary>
        private class BannerListener : AndroidJavaProxy
        {
            private MZBannerAd _bannerAd;

            public BannerListener(MZBannerAd bannerAd) : base("com.shenqi.sdk.listener.BannerListener")
            {
                _bannerAd = bannerAd;
            }

            /// <summary>
            /// Loaded is reported once the banner shows an ad, not when it is created.
            /// </summary>
            public void onAdShow()
            {
                Debug.Log("BannerListener onAdShow");
                HandleNativeAdLoaded(_bannerAd, _bannerAd._nativeAdObject);
            }

            public void onAdClick()
            {
                Debug.Log("BannerListener onAdClick");
            }

            public void onAdError(string error)
            {
                // The SDK gives no numeric code with errors, so -1 is reported.
                HandleNativeAdError(_bannerAd, -1, error);
            }

            public void onAdClose()
            {
                Debug.Log("BannerListener onAdClose");
            }
        }
    }
}
