/*
 * Shows a mob-ad SDK banner along the bottom of the screen. Each load runs on the Android UI
 * thread. It rebuilds a full-screen RelativeLayout over the activity's content, creates the banner
 * with a listener proxy, and adds the banner's view to that layout aligned to the bottom. Show and
 * hide only toggle the layout's visibility and never touch the native ad. The loaded state comes
 * from the listener's onAdReady callback.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    public class OppoBannerAd : OppoBaseAd
    {
        /// <summary>
        /// Full-screen holder created by CreateContainer. It is null until the first load has run
        /// on the UI thread, which is why show and hide check it.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public OppoBannerAd(OppoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                this.CreateContainer();

                this._nativeAdObject = new AndroidJavaObject("com.oppo.mobad.api.ad.BannerAd",
                    _androidNative.activity, _adId);
                // The listener is attached before loadAd so that the ready or failed callback for
                // this request reaches it.
                _nativeAdObject.Call("setAdListener", new IBannerAdListener(this));

                this._nativeAdObject.Call("loadAd");

                // getAdView is read right after loadAd. If it returns null, nothing is added and
                // the container stays empty.
                AndroidJavaObject adView = _nativeAdObject.Call<AndroidJavaObject>("getAdView");

                if (adView != null)
                {
                    // MATCH_PARENT by WRAP_CONTENT: the banner spans the container's full width
                    // and takes only its own height.
                    AndroidJavaObject layoutParam =
                        new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams",
                            MATCH_PARENT, WRAP_CONTENT);

                    layoutParam.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);


                    // The view goes into the container that CreateContainer built at the start of
                    // this same runnable.
                    _relativeLayout.Call("addView", adView, layoutParam);
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }


        protected override void ShowNativeAd()
        {
            Debug.Log("show banner ....");
            AndroidJavaRunnable runnable = () =>
            {
                if (this._relativeLayout != null)
                {
                    this._relativeLayout.Call("setVisibility", View.Visible);
                }
            };
            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void HideNativeAd()
        {
            Debug.Log("hide banner....");
            AndroidJavaRunnable runnable = () =>
            {
                if (this._relativeLayout != null)
                {
                    // GONE keeps the layout and its banner attached, so a later ShowNativeAd makes
                    // them visible again without a reload.
                    this._relativeLayout.Call("setVisibility", View.Gone);
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// Each call adds a match-parent RelativeLayout to the content root in place of the one an
        /// earlier load added.
        /// </summary>
        private void CreateContainer()
        {
            AndroidJavaObject activity = this._androidNative.activity;

            var resources = activity.Call<AndroidJavaObject>("getResources");
            // Looks up the id named content in the android package. findViewById then returns the
            // activity's root content view.
            var contentId = resources.Call<int>("getIdentifier", "content", "id", "android");
            var contentView = activity.Call<AndroidJavaObject>("findViewById", contentId);


            if (this._relativeLayout != null)
            {
                // Removing the previous layout, together with the banner inside it, leaves exactly
                // one holder on screen after repeated loads.
                contentView.Call("removeView", this._relativeLayout);
            }

            this._relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
            var frameLayoutParams =
                new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);

            // The layout is added last, so it is drawn above the views already in the content
            // root.
            contentView.Call("addView", this._relativeLayout, frameLayoutParams);
        }

        /// <summary>
        /// The SDK calls this AndroidJavaProxy by method name, so each method's name and parameters
        /// must match the Java banner listener interface.
        /// </summary>
        private class IBannerAdListener : AndroidJavaProxy
        {
            private OppoBannerAd _bannerAd;

            public IBannerAdListener(OppoBannerAd bannerAd) : base(
                "com.oppo.mobad.api.listener.IBannerAdListener")
            {
                _bannerAd = bannerAd;
            }

            public void onAdShow()
            {
            }

            public void onAdFailed(string message)
            {
                // The SDK hands back only a message string, so -1 stands in as the code.
                HandleNativeAdError(_bannerAd, -1, message);
            }

            /// <summary>
            /// Loaded is reported once the banner is ready, not when the load is requested.
            /// </summary>
            public void onAdReady()
            {
                // The banner's native object is read at callback time, so a later load would pass
                // the newer object.
                HandleNativeAdLoaded(_bannerAd, _bannerAd._nativeAdObject);
            }

            public void onAdClick()
            {
            }

            public void onAdClose()
            {
            }
        }
    }
}
