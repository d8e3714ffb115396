/*
 * Loads a ByteDance splash ad and shows its view in a full-screen container over the activity's
 * content. Loading builds the slot once and requests the splash with SplashDuration as the
 * request's last argument, and both timeout and error go to AndroidAd as errors. On the UI thread,
 * ShowNativeAd takes the splash view from the loaded ad, replaces any earlier container, centres
 * the view and only then registers the interaction listener. Hide is overridden directly and only
 * sets the container to Gone. Skipping reports Skipped and running out the time reports Finished.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    public class BDSplashAd : BDBaseAd
    {
        public const int SplashWidth = 1080;
        public const int SplashHeight = 1920;
        public const int SplashDuration = 2000;

        /// <summary>
        /// Set by ShowNativeAd, and null until the first show.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public BDSplashAd(BDAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                if (_ttAdSlot == null)
                {
                    // 创建广告位
                    var adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", SplashWidth, SplashHeight);
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }

                // 请求广告
                _androidNative.ttAdNative.Call("loadSplashAd", _ttAdSlot, new AdLoadListener(this), SplashDuration);
            });

            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Each Show adds a new full-screen layout, taking the earlier one and the splash view in it
        /// off the content first.
        /// </summary>
        protected override void ShowNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                var activity = _androidNative.activity;
                var splashView = _nativeAdObject.Call<AndroidJavaObject>("getSplashView");

                // 获取Activity中内容部分的视图
                var resources = activity.Call<AndroidJavaObject>("getResources");
                var resourceId = resources.Call<int>("getIdentifier", "content", "id", "android");
                var contentView = activity.Call<AndroidJavaObject>("findViewById", resourceId);

                // The splash view is taken out of the old container so that it has no parent when
                // it is added to the new one, because Android refuses to add a view that already
                // has a parent.
                if (_relativeLayout != null)
                {
                    contentView.Call("removeView", _relativeLayout);
                    _relativeLayout.Call("removeView", splashView);
                }

                // 创建一个相对布局并添加到内容视图中
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                // The container fills the content frame, and the splash view below fills the
                // container.
                var clayoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT,
                    MATCH_PARENT);
                contentView.Call("addView", _relativeLayout, clayoutParams);

                // 向相对布局中添加视图
                var rlayoutParams =
                    new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                rlayoutParams.Call("addRule", AndroidConstants.CENTER_IN_PARENT);
                _relativeLayout.Call("addView", splashView, rlayoutParams);

                // A new listener is registered on every show, after the view is attached.
                _nativeAdObject.Call("setSplashInteractionListener", new UserInteractionListener(this));
            });

            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// This overrides Hide itself rather than HideNativeAd and does not call base Hide. The
        /// null check runs on the UI thread, so a Hide posted before any show finds no container
        /// and does nothing.
        /// </summary>
        public override void Hide()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                }
            });

            _androidNative.RunOnUIThread(runnable);
        }

        private class AdLoadListener : AndroidJavaProxy
        {
            private readonly BDSplashAd _splashAd;

            public AdLoadListener(BDSplashAd splashAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$SplashAdListener")
            {
                _splashAd = splashAd;
            }

            private void onError(int code, string message)
            {
                AndroidAd.HandleNativeAdError(_splashAd, code, message);
            }

            private void onTimeout()
            {
                // A timeout is reported as an error with the fixed code -1 and a fixed message.
                AndroidAd.HandleNativeAdError(_splashAd, -1, "Timeout.");
            }

            private void onSplashAdLoad(AndroidJavaObject ttSplashAd)
            {
                AndroidAd.HandleNativeAdLoaded(_splashAd, ttSplashAd);
            }
        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            private readonly BDSplashAd _splashAd;

            public UserInteractionListener(BDSplashAd splashAd) :
                base("com.bytedance.sdk.openadsdk.TTSplashAd$AdInteractionListener")
            {
                _splashAd = splashAd;
            }

            public void onAdClicked(AndroidJavaObject view, int type)
            {
            }

            public void onAdShow(AndroidJavaObject view, int type)
            {
            }

            /// <summary>
            /// Skip and time-over are the only results; clicks and impressions report nothing.
            /// </summary>
            public void onAdSkip()
            {
                AndroidAd.HandleNativeAdResult(_splashAd, AdResult.Skipped);
            }

            public void onAdTimeOver()
            {
                AndroidAd.HandleNativeAdResult(_splashAd, AdResult.Finished);
            }
        }
    }
}
