/*
 * Banner ad that puts the native banner view at the bottom of a full-screen layout added to the
 * activity's content view. Every load runs on the UI thread. It destroys the earlier native banner
 * and builds a new one with a listener that reports ready and failed events back to the ad. It
 * then replaces the earlier holder layout with a new one. Show and hide only switch the holder
 * layout between visible and gone, so they have an effect only after a load has attached a view.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoBannerAd : VivoBaseAd
    {
        /// <summary>
        /// Only ready and failed are passed on; show, click and close are ignored, so a banner
        /// never reports a result.
        /// </summary>
        class IAdListener : AndroidJavaProxy
        {
            private VivoBannerAd _bannerAd;

            public IAdListener(VivoBannerAd bannerAd) : base("com.vivo.mobilead.listener.IAdListener")
            {
                _bannerAd = bannerAd;
            }

            public void onAdShow()
            {
            }

            public void onAdFailed(AndroidJavaObject vivoAdError)
            {
                // The native error's code and message are passed on unchanged.
                int code = vivoAdError.Call<int>("getErrorCode");
                string msg = vivoAdError.Call<string>("getErrorMsg");
                HandleNativeAdError(_bannerAd, code, msg);
            }

            /// <summary>
            /// Loaded is reported once the banner is ready, not when its view is attached.
            /// </summary>
            public void onAdReady()
            {
                HandleNativeAdLoaded(_bannerAd, _bannerAd._nativeAdObject);
            }

            public void onAdClick()
            {
            }

            public void onAdClosed()
            {
            }
        }

        /// <summary>
        /// The full-screen holder that wraps the banner view. It stays null until a load returns a
        /// view, and show and hide do nothing while it is null.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public VivoBannerAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }



        /// <summary>
        /// Builds a new native banner on each load, destroying the earlier one, and attaches its
        /// view in a new layout in place of the earlier layout.
        /// </summary>
        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject builder =
                    new AndroidJavaObject("com.vivo.mobilead.banner.BannerAdParams$Builder", _adId);
                AndroidJavaObject bannerAdParams = builder.Call<AndroidJavaObject>("build");
                // Any earlier native banner is destroyed before a new one replaces it, so only one
                // is alive per ad.
                if (_nativeAdObject != null)
                {
                    _nativeAdObject.Call("destroy");
                }
                _nativeAdObject = new AndroidJavaObject("com.vivo.mobilead.banner.VivoBannerAd",
                    _androidNative.activity, bannerAdParams, new IAdListener(this));
                Debug.Log("banner init ....");
                // With a null view, neither the earlier layout nor the screen is changed, and only
                // a warning is logged.
                AndroidJavaObject adView = _nativeAdObject.Call<AndroidJavaObject>("getAdView");
                if (adView != null)
                {
                    // The earlier holder is removed from its parent first, so repeated loads don't
                    // stack layouts in the content view.
                    if (_relativeLayout != null)
                    {
                        _relativeLayout.Call<AndroidJavaObject>("getParent").Call("removeView", _relativeLayout);
                        _relativeLayout = null;
                    }
                    if (_relativeLayout == null)
                    {
                        AndroidJavaObject activity = _androidNative.activity;
                        // The content view is found through the framework's resource id for
                        // content, looked up by name at run time.
                        int content = activity.Call<AndroidJavaObject>("getResources")
                            .Call<int>("getIdentifier", "content", "id", "android");
                        AndroidJavaObject container = activity.Call<AndroidJavaObject>("findViewById", content);
                        _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                        // The holder layout covers the whole screen.
                        AndroidJavaObject holderParams =
                            new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                        // The holder is added to the content view, on top of the views already
                        // there.
                        container.Call("addView", _relativeLayout, holderParams);
                        // The banner fills the width, takes its own height and is pinned to the
                        // bottom of the holder by the rule added next.
                        AndroidJavaObject bannerParams =
                            new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, WRAP_CONTENT);
                        bannerParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                        _relativeLayout.Call("addView", adView, bannerParams);
                    }
                }
                else
                {
                    Debug.LogWarning("banner view == null");
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Makes the holder visible on the UI thread. Before any load attached a view, it does
        /// nothing.
        /// </summary>
        protected override void ShowNativeAd()
        {
            Debug.Log("show banner ....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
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
            if (_relativeLayout == null)
                Debug.Log("relative layout == null");
            // Hiding uses gone rather than invisible, so the holder takes no layout space while
            // hidden.
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                });
                _androidNative.RunOnUIThread(runnable);
            }
        }

        /// <summary>
        /// Hides the holder straight away on the UI thread, the same way HideNativeAd does, and
        /// does nothing when no layout exists yet.
        /// </summary>
        public override void Hide()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable runnable = new AndroidJavaRunnable(() => { _relativeLayout.Call("setVisibility", View.Gone); });
                _androidNative.RunOnUIThread(runnable);
            }
        }
    }
}
