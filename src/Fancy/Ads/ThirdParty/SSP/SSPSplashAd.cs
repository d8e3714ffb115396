/*
 * Shows a mediated splash ad in a full-screen TAdView laid over the activity's content. Loading
 * runs on the Android UI thread: it recreates that view, builds a TSplashAd whose request body
 * carries a wrapped listener proxy, adds a skip listener, and calls loadAd. When the SDK reports
 * the load, the listener reports it and also calls the completion handler on the Unity thread.
 * ShowNativeAd makes the view visible and shows the ad into it. The result comes only from the
 * skip listener's onTimeReach, as Finished; the alliance listener's close only logs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public class SSPSplashAd : SSPBaseAd
    {
        public const int SplashTimeout = 3000;

        /// <summary>
        /// Full-screen TAdView on the content root. It is null until the first load and stays
        /// attached after a hide.
        /// </summary>
        private AndroidJavaObject _splashViewContainer;

        public SSPSplashAd(SSPAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                // The view is created before the ad, so it already exists when the load callback
                // can lead to a show.
                this.CreateSplashViewContainer();

                // This uses the class's own private TAdAllianceListener, which also calls the
                // completion handler on load.
                AndroidJavaObject listenerWrap = new AndroidJavaObject(
                    "com.xm.tgdzz.ssplistenerwraper.TAdAllianceListenerWraper",
                    new TAdAllianceListener(this));

                // Stored before loadAd is called, so the load callback reads this object through
                // GetNativeAdObject.
                this._nativeAdObject = new AndroidJavaObject(
                    "com.zero.mediation.ad.TSplashAd",
                    this._androidNative.activity, this._adId);
                

                
                AndroidJavaObject requestBuilder =
                    new AndroidJavaObject("com.zero.common.bean.TAdRequestBody$AdRequestBodyBuild");

                requestBuilder.Call<AndroidJavaObject>("setAllianceListener", listenerWrap);

                AndroidJavaObject requestBody = requestBuilder.Call<AndroidJavaObject>("build");

                this._nativeAdObject.Call("setRequestBody", requestBody);

                // The skip listener is the only path that reports this splash's result.
                this._nativeAdObject.Call("setOnSkipListener", new TOnSkipListener(this));

                this._nativeAdObject.Call("loadAd");

                Debug.Log("ssp splash start finish.....");
            };

            Debug.Log("ssp splash start .....");

            this._androidNative.RunOnUIThread(runnable);
        }


        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable =
                () =>
                {
                    // The container exists once a load has run on the UI thread. Before that, the
                    // show does nothing.
                    if (this._splashViewContainer != null)
                    {
                        this._splashViewContainer.Call("setVisibility", View.Visible);
                        // The TAdView is passed as the view the splash is drawn into.
                        this._nativeAdObject.Call("showAd", this._splashViewContainer);

                        Debug.Log("ssp splash show...........");
                    }
                };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void HideNativeAd()
        {
            AndroidJavaRunnable runnable =
                () =>
                {
                    if (this._splashViewContainer != null)
                    {
                        // Hiding makes the container GONE but leaves it attached; a later load
                        // replaces it.
                        this._splashViewContainer.Call("setVisibility", View.Gone);
                        Debug.Log("ssp splash hide...........");
                    }
                };

            this._androidNative.RunOnUIThread(runnable);
        }


        /// <summary>
        /// Adds a match-parent (-1, -1) splash view straight onto the activity's root content view,
        /// in place of the one an earlier load added.
        /// </summary>
        private void CreateSplashViewContainer()
        {
            AndroidJavaObject activity = this._androidNative.activity;

            var resources = activity.Call<AndroidJavaObject>("getResources");
            var layoutId = resources.Call<int>("getIdentifier", "content", "id", "android");
            var containerLayout = activity.Call<AndroidJavaObject>("findViewById", layoutId);

            // Removing the earlier view keeps a single splash view on the content root across
            // repeated loads.
            if (this._splashViewContainer != null)
            {
                containerLayout.Call("removeView", this._splashViewContainer);
            }

            this._splashViewContainer =
                new AndroidJavaObject("com.zero.mediation.ad.view.TAdView", activity);
            var frameLayoutParams =
                new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);

            // Added last to the content root, so it is drawn above the existing content.
            containerLayout.Call("addView", this._splashViewContainer, frameLayoutParams);
        }


        /// <summary>
        /// Implements the same Java interface as the interstitial's listener, but it also calls the
        /// completion handler when the ad loads.
        /// </summary>
        private class TAdAllianceListener : AndroidJavaProxy
        {
            private SSPBaseAd _sspAd;

            public TAdAllianceListener(SSPBaseAd sspAd) : base("com.xm.tgdzz.ssplistenerwraper.RealAdListener")
            {
                _sspAd = sspAd;
            }

            public void onAllianceLoad()
            {
                Debug.Log("ssp splash ad loaded .....");

                HandleNativeAdLoaded(this._sspAd, this._sspAd.GetNativeAdObject());

                // After the loaded report, the completion handler is also called with the ad
                // itself, posted to the Unity thread. The handler is fetched when the posted code
                // runs, not when the callback fires.
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    var onComplete = this._sspAd.GetOnComplete();
                    if (onComplete != null)
                    {
                        Debug.Log("ssp splash ad loaded .....");
                        onComplete(this._sspAd);
                    }
                });
            }

            public void onAllianceError(AndroidJavaObject adError)
            {
                var error = adError.Call<string>("toString");
                // Only the error's toString text is kept, so -1 is passed as the code.
                HandleNativeAdError(_sspAd, -1, error);
            }

            public void onShow()
            {
                Debug.Log("ssp splash show.................");
            }

            public void onClicked()
            {
            }


            public void onClosed()
            {
                // Closing only logs. The result comes from the skip listener.
                Debug.Log("ssp splash close.................");
            }

            /// <summary>
            /// These are empty handlers for the remaining interface methods. The proxy matches by
            /// name and argument types, so this overload is separate from the no-argument
            /// onAllianceLoad.
            /// </summary>
            private void onAllianceLoad(List<AndroidJavaObject> tAdNativeInfos)
            {
            }


            private void onAllianceStart()
            {
            }


            private void onClickIntercept(AndroidJavaObject interceptAdapter)
            {
            }
        }


        /// <summary>
        /// A second proxy, on the SDK's skip listener interface. It is the one that reports the
        /// splash's result.
        /// </summary>
        private class TOnSkipListener : AndroidJavaProxy
        {
            private SSPSplashAd _splashAd;

            public TOnSkipListener(SSPSplashAd splashAd) : base("com.zero.common.interfacz.OnSkipListener")
            {
                _splashAd = splashAd;
            }


            public void onClick()
            {
                Debug.Log("onClick...");
            }

            /// <summary>
            /// Reaching the time reports Finished. onClick above only logs.
            /// </summary>
            public void onTimeReach()
            {
                Debug.Log("ssp splash onTimeReach.................");
                HandleNativeAdResult(this._splashAd, AdResult.Finished);
            }
        }
    }
}
