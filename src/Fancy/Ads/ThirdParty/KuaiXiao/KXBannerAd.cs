/*
 * Shows a KuaiXiao banner along the bottom of the screen above the Unity view. LoadNativeAd builds
 * the ad slot once and asks the shared ttAdNative for a banner on the UI thread. The load listener
 * hands the returned banner to OnNativeAdLoaded and then builds its layout. Show and hide toggle
 * that layout's visibility, and picking a dislike reason hides the banner.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXBannerAd : KXBaseAd
    {
        /// <summary>
        /// Width and height give the requested image size and the aspect ratio used to scale the
        /// banner to the screen width.
        /// </summary>
        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        private AndroidJavaObject _relativeLayout;

        public KXBannerAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // The slot is built once and reused for every later load, so its settings are
                // fixed at first use.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    builder.Call<AndroidJavaObject>("setCodeId", _adId);
                    builder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    builder.Call<AndroidJavaObject>("setImageAcceptedSize", BannerWidth, BannerHeight);
                    _ttAdSlot = builder.Call<AndroidJavaObject>("build");
                }
                _androidNative.ttAdNative.Call("loadBannerAd", _ttAdSlot, new AdLoadListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Runs from the load callback; a reload takes the earlier layout and banner view out of
        /// the hierarchy and attaches the new banner in a layout of its own.
        /// </summary>
        protected void CreateBannerLayout()
        {
            // The refresh interval and the dislike callback are set on each newly loaded banner
            // object.
            _nativeAdObject.Call("setSlideIntervalTime", BannerSlideTime);
            _nativeAdObject.Call("setShowDislikeIcon", new UserInteractionListener(this));

            if (_relativeLayout != null)
            {
                // The old layout is removed through its own parent, and the field is cleared so
                // the block below builds a new one.
                _relativeLayout.Call<AndroidJavaObject>("getParent").Call("removeView", _relativeLayout);
                _relativeLayout = null;
            }

            if (_relativeLayout == null)
            {
                AndroidJavaObject bannerView = _nativeAdObject.Call<AndroidJavaObject>("getBannerView");
                var activity = _androidNative.activity;
                var resource = activity.Call<AndroidJavaObject>("getResources");
                int contentId = resource.Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", contentId);
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                content.Call("addView", _relativeLayout, layoutParams);

                // The height keeps the 1080:169 ratio at screen width, and multiplying before
                // dividing stops integer math from truncating 169/1080 to zero. At 720 pixels
                // wide, 169 * 720 / 1080 = 121680 / 1080, which gives 112.
                AndroidJavaObject lp2 = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", Screen.width, BannerHeight * Screen.width / BannerWidth);
                lp2.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                _relativeLayout.Call("addView", bannerView, lp2);
            }

        }
        protected override void ShowNativeAd()
        {
            // The null check runs on the calling thread, so before the first load callback there
            // is no layout and Show only logs.
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                });
                _androidNative.RunOnUIThread(runnable);
            }
            else
            {
                Debug.Log("Banner is not prepared.");
            }
        }

        protected override void HideNativeAd()
        {
            // A hide before any load has built the layout does nothing.
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                });
                _androidNative.RunOnUIThread(runnable);
            }
        }

        class AdLoadListener : AndroidJavaProxy
        {
            KXBannerAd _bannerAd;

            public AdLoadListener(KXBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$BannerAdListener")
            {
                _bannerAd = bannerAd;
            }

            public void onError(int code, String message)
            {
                HandleNativeAdError(_bannerAd, code, message);
            }

            public void onBannerAdLoad(AndroidJavaObject ttBannerAd)
            {
                if (_bannerAd == null)
                {
                    Debug.LogError("BannerAd is null!");
                    return;
                }

                // CreateBannerLayout reads _nativeAdObject, so it runs after the banner is handed
                // to OnNativeAdLoaded.
                _bannerAd.OnNativeAdLoaded(ttBannerAd);
                _bannerAd.CreateBannerLayout();
            }
        }


        class UserInteractionListener : AndroidJavaProxy
        {
            KXBannerAd _bannerAd;

            public UserInteractionListener(KXBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdDislike$DislikeInteractionCallback")
            {
                _bannerAd = bannerAd;
            }

            /// <summary>
            /// Choosing any dislike reason hides the banner through Hide, while cancelling leaves
            /// it shown.
            /// </summary>
            void onSelected(int position, string value)
            {
                if (_bannerAd != null)
                {
                    _bannerAd.Hide();
                }
            }

            void onCancel()
            { }
        }
    }
}
