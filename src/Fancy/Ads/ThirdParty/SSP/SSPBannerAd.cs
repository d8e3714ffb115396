/*
 * Shows a mediated banner at the bottom centre of the screen. Each load runs on the Android UI
 * thread. It rebuilds the on-screen holder, wraps a listener proxy in a Java wrapper class, and
 * passes the wrapper through a request body to a new TBannerAd before calling loadAd. Showing
 * makes the holder visible and hands the banner view to show only when canShow is true; hiding
 * sets the holder to GONE. The listener is SSPInterstitialAd.TAdAllianceListener, so load, error
 * and close are handled exactly as for the interstitial.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public class SSPBannerAd : SSPBaseAd

    {
        /// <summary>
        /// Full-screen RelativeLayout on the content root. It is null until the first load has run.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        /// <summary>
        /// The TAdView the banner is shown into. It is replaced on every load.
        /// </summary>
        private AndroidJavaObject _bannerViewContainer;

        public SSPBannerAd(SSPAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                this.CreateViewContainer();

                // The proxy is wrapped in a Java class, and that wrapper is what goes into the
                // request builder.
                AndroidJavaObject listenerWrap = new AndroidJavaObject(
                    "com.xm.tgdzz.ssplistenerwraper.TAdAllianceListenerWraper",
                    new SSPInterstitialAd.TAdAllianceListener(this));

                AndroidJavaObject requestBuilder =
                    new AndroidJavaObject("com.zero.common.bean.TAdRequestBody$AdRequestBodyBuild");

                requestBuilder.Call<AndroidJavaObject>("setAllianceListener", listenerWrap);

                AndroidJavaObject requestBody = requestBuilder.Call<AndroidJavaObject>("build");

                this._nativeAdObject =
                    new AndroidJavaObject("com.zero.mediation.ad.TBannerAd", _androidNative.activity, this._adId, 1);

                // The request body carrying the listener is set before loadAd, so this load's
                // callbacks reach it.
                this._nativeAdObject.Call("setRequestBody", requestBody);


                this._nativeAdObject.Call("loadAd");

                Debug.Log("banner init ....");
            };

            this._androidNative.RunOnUIThread(runnable);
        }


        /// <summary>
        /// Adds a match-parent RelativeLayout to the activity's root content view, in place of the
        /// one an earlier load added, and puts the banner view inside it.
        /// </summary>
        private void CreateViewContainer()
        {
            AndroidJavaObject activity = this._androidNative.activity;

            // A new TAdView is created on each load. The old one leaves when the old layout is
            // removed.
            this._bannerViewContainer =
                new AndroidJavaObject("com.zero.mediation.ad.view.TAdView", activity);


            var resources = activity.Call<AndroidJavaObject>("getResources");
            var layoutId = resources.Call<int>("getIdentifier", "content", "id", "android");
            var containerLayout = activity.Call<AndroidJavaObject>("findViewById", layoutId);


            if (this._relativeLayout != null)
            {
                // Removing the earlier layout, along with the TAdView inside it, leaves one holder
                // after repeated loads.
                containerLayout.Call("removeView", this._relativeLayout);
            }

            this._relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
            // The layout covers the whole content area and only its child is drawn.
            var frameLayoutParams =
                new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);

            // Added last to the content root, so it is drawn above the existing content.
            containerLayout.Call("addView", this._relativeLayout, frameLayoutParams);

            // The banner sits bottom-centre.
            AndroidJavaObject bannerParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", WRAP_CONTENT, WRAP_CONTENT);
            bannerParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
            bannerParams.Call("addRule", AndroidConstants.CENTER_HORIZONTAL);

            this._relativeLayout.Call("addView", _bannerViewContainer, bannerParams);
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


                // canShow is asked after the holder is made visible. If it returns false, the
                // holder is visible but empty and no result is reported.
                if (this._nativeAdObject != null && this._nativeAdObject.Call<bool>("canShow"))
                {
                    this._nativeAdObject.Call("show", this._bannerViewContainer);
                }
            };
            this._androidNative.RunOnUIThread(runnable);
        }


        protected override void HideNativeAd()
        {
            
            Debug.Log("hide banner....");

            // The null check happens before queuing, unlike in show. A layout that a still-pending
            // load creates later is not hidden by this call.
            if (this._relativeLayout == null)
            {
                Debug.Log("relative layout == null");
            }
            
            if (this._relativeLayout != null)
            {
                AndroidJavaRunnable runnable = () => { this._relativeLayout.Call("setVisibility", View.Gone); };

                this._androidNative.RunOnUIThread(runnable);
            }
        }
    }
}
