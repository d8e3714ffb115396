/*
 * Loads a ByteDance banner and places it at the bottom of the activity's content view, sized from
 * the screen width. LoadNativeAd builds the ad slot once and requests a banner on the UI thread.
 * The load listener passes the result to OnNativeAdLoaded and then to CreateBannerLayout, which
 * wires the dislike callback and rebuilds the container. Show and Hide only change the container's
 * visibility on the UI thread, so both do nothing until a load has produced a layout. Choosing a
 * dislike option hides the banner.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    /// <summary>
    /// Bottom-aligned banner scaled to the screen width. The layout is built on each successful
    /// load, in place of the earlier one.
    /// </summary>
    public class BDBannerAd : BDBaseAd
    {
        /// <summary>
        /// BannerWidth and BannerHeight are the requested image size and also the aspect ratio used
        /// to size the banner on screen.
        /// </summary>
        public const int BannerWidth = 1080;
        public const int BannerHeight = 169;
        public const int BannerSlideTime = 30000;

        /// <summary>
        /// The container added to the activity content; it is null until the first successful load.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public BDBannerAd(BDAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // The slot is built on the first load and reused for every later request.
                if (_ttAdSlot == null)
                {
                    // 创建广告位
                    var adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", BannerWidth, BannerHeight);
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }

                // 请求广告
                _androidNative.ttAdNative.Call("loadBannerAd", _ttAdSlot, new AdLoadListener(this));
            });

            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Called from the load callback after OnNativeAdLoaded, so _nativeAdObject is the freshly
        /// loaded banner. A later load takes the earlier container off the screen, so its banner
        /// gets a new one.
        /// </summary>
        protected void CreateBannerLayout()
        {
            _nativeAdObject.Call("setSlideIntervalTime", BannerSlideTime);
            _nativeAdObject.Call("setShowDislikeIcon", new UserInteractionListener(this));

            // Removing through getParent detaches the old container from whatever view currently
            // holds it.
            if (_relativeLayout != null)
            {
                _relativeLayout.Call<AndroidJavaObject>("getParent").Call("removeView", _relativeLayout);
                _relativeLayout = null;
            }

            // The block above always leaves the field null, so this branch runs on every call.
            if (_relativeLayout == null)
            {
                var bannerView = _nativeAdObject.Call<AndroidJavaObject>("getBannerView");

                // 获取Activity中内容部分的视图
                var activity = _androidNative.activity;
                var resources = activity.Call<AndroidJavaObject>("getResources");
                // Looks up android.R.id.content by name, which is the frame holding the activity's
                // content.
                var resourceId = resources.Call<int>("getIdentifier", "content", "id", "android");
                var contentView = activity.Call<AndroidJavaObject>("findViewById", resourceId);

                // 创建一个相对布局并添加到内容视图中
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                // The container fills the content frame, so the bottom rule below places the
                // banner at the bottom of the whole content area.
                var clayoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams",
                    MATCH_PARENT, MATCH_PARENT);
                contentView.Call("addView", _relativeLayout, clayoutParams);

                // 向相对布局中添加视图
                var rlayoutParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams",
                    Screen.width, BannerHeight * Screen.width / BannerWidth);
                // The params above use the full screen width and a height in the 1080:169 ratio,
                // multiplying before dividing: at Screen.width 720 that is 169 * 720 / 1080 = 112
                // after integer truncation. This rule pins the banner to the container's bottom
                // edge.
                rlayoutParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                _relativeLayout.Call("addView", bannerView, rlayoutParams);
            }
        }

        protected override void ShowNativeAd()
        {
            // The layout is checked on the calling thread before posting, so a Show that comes
            // before the first load only logs.
            if (_relativeLayout != null)
            {
                var runnable = new AndroidJavaRunnable(() => { _relativeLayout.Call("setVisibility", View.Visible); });
                _androidNative.RunOnUIThread(runnable);
            }
            else
            {
                Debug.Log("Banner is not prepared.");
            }
        }

        protected override void HideNativeAd()
        {
            // With no layout yet, Hide does nothing and posts nothing.
            if (_relativeLayout != null)
            {
                var runnable = new AndroidJavaRunnable(() => { _relativeLayout.Call("setVisibility", View.Gone); });
                _androidNative.RunOnUIThread(runnable);
            }
        }

        private class AdLoadListener : AndroidJavaProxy
        {
            private readonly BDBannerAd _bannerAd;

            public AdLoadListener(BDBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$BannerAdListener")
            {
                _bannerAd = bannerAd;
            }

            public void onError(int code, string message)
            {
                AndroidAd.HandleNativeAdError(_bannerAd, code, message);
            }

            public void onBannerAdLoad(AndroidJavaObject ttBannerAd)
            {
                if (_bannerAd == null)
                {
                    Debug.LogError("BannerAd is null!");
                    return;
                }

                // Unlike the other ad types, the banner calls OnNativeAdLoaded directly rather
                // than AndroidAd.HandleNativeAdLoaded, and it builds its layout in the same
                // callback.
                _bannerAd.OnNativeAdLoaded(ttBannerAd);
                _bannerAd.CreateBannerLayout();
            }
        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            private readonly BDBannerAd _bannerAd;

            public UserInteractionListener(BDBannerAd bannerAd) : base("com.bytedance.sdk.openadsdk.TTAdDislike$DislikeInteractionCallback")
            {
                _bannerAd = bannerAd;
            }

            /// <summary>
            /// Any dislike choice hides the banner whatever position or value was picked, and
            /// cancelling leaves it shown.
            /// </summary>
            private void onSelected(int position, string value)
            {
                if (_bannerAd != null)
                {
                    _bannerAd.Hide();
                }
            }

            private void onCancel()
            {
            }
        }
    }
}
