/*
 * Shows a GDT banner pinned to the bottom of the screen over the Unity view. Loading runs on the
 * UI thread: it replaces a full-screen RelativeLayout container, builds the SDK banner view from
 * the activity, app id and ad id, adds it to the container and starts the fetch. Show and hide
 * only toggle the container's visibility. The nested listener turns SDK callbacks into loaded or
 * error reports for this ad.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public class GDTBannerAd : GDTBaseAd
    {
        private AndroidJavaObject _relativeLayout;
        /// <summary>
        /// Passed unchanged to the SDK's setRefresh on every load.
        /// </summary>
        int BannerSlideTime = 30;
        public GDTBannerAd(GDTAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }
        /// <summary>
        /// Every load puts a new container and banner view on the content view in place of the
        /// earlier ones.
        /// </summary>
        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                CreateContainer();
                // Each load makes a new listener that points back to this ad, and the SDK reports
                // the fetch result through it.
                _nativeAdObject = new AndroidJavaObject("com.qq.e.ads.banner2.UnifiedBannerView", _androidNative.activity, _androidNative.appId, _adId, new UnifiedBannerADListener(this));
                _nativeAdObject.Call("setRefresh", BannerSlideTime);
                // The banner is sized MATCH_PARENT by WRAP_CONTENT and aligned to the container's
                // bottom edge.
                AndroidJavaObject lp2 = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, WRAP_CONTENT);
                lp2.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                _relativeLayout.Call("addView", _nativeAdObject, lp2);

                // The fetch starts only after the banner view is attached to the container.
                _nativeAdObject.Call("loadAD");
            });
                _androidNative.RunOnUIThread(runnable);
        }
        protected override void ShowNativeAd()
        {
            Debug.Log("show banner ....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // The null check covers a show or hide posted before any load has built the
                // container; such a call does nothing.
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void HideNativeAd()
        {
            Debug.Log("hide banner....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }
        /// <summary>
        /// Adds a full-screen RelativeLayout on top of android.R.id.content to hold the banner,
        /// removing the one an earlier load added.
        /// </summary>
        private void CreateContainer() {
            AndroidJavaObject activity = _androidNative.activity;
            var resource = activity.Call<AndroidJavaObject>("getResources");
            // The content view is found by resource name at run time rather than through a
            // compiled R constant.
            int contentId = resource.Call<int>("getIdentifier", "content", "id", "android");
            AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", contentId);
            if (_relativeLayout != null)
            {
                // Removing the earlier container also takes the earlier banner view out of the
                // hierarchy, since that view sits inside it.
                content.Call("removeView", _relativeLayout);
            }
            _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
            AndroidJavaObject layoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
            content.Call("addView", _relativeLayout, layoutParams);
        }
        class UnifiedBannerADListener : AndroidJavaProxy
        {
            GDTBannerAd _bannerAd;

            public UnifiedBannerADListener(GDTBannerAd bannerAd) : base("com.qq.e.ads.banner2.UnifiedBannerADListener")
            {
                _bannerAd = bannerAd;
            }

            /// <summary>
            /// Unpacks the SDK error object into a code and a message for the shared error handler.
            /// </summary>
            void onNoAD(AndroidJavaObject adError)
            {
                Debug.Log("onNoAD...");
                int errorCode = adError.Call<int>("getErrorCode");
                string errorMsg = adError.Call<string>("getErrorMsg");
                HandleNativeAdError(_bannerAd, errorCode, errorMsg);
            }

            /// <summary>
            /// Loaded is reported once an ad arrives, so a fetch that gets no fill reports only the
            /// error.
            /// </summary>
            void onADReceive()
            {
                HandleNativeAdLoaded(_bannerAd, _bannerAd._nativeAdObject);
            }

            /// <summary>
            /// The exposure, close, click, leave-application and overlay callbacks are accepted but
            /// not acted on.
            /// </summary>
            void onADExposure()
            {
          
            }

            void onADClosed()
            {

            }

            void onADClicked()
            {
   
            }

            void onADLeftApplication()
            {

            }

            void onADOpenOverlay()
            {

            }

            void onADCloseOverlay()
            {

            }
        }
    }
}
