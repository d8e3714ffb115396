/*
 * Loads and shows a mediated interstitial. Loading runs on the Android UI thread: it wraps a
 * listener proxy in a Java wrapper, builds a request body with it, and sets that on a new
 * TInterstitialAd before calling loadAd. Showing calls show once and then drops the native object,
 * so every show needs a fresh load. The nested TAdAllianceListener accepts any SSPBaseAd and is
 * also used by SSPBannerAd.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public class SSPInterstitialAd : SSPBaseAd
    {
        private AndroidJavaObject sqInterstitial;

        public SSPInterstitialAd(SSPAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaObject listenerWrap = new AndroidJavaObject(
                    "com.xm.tgdzz.ssplistenerwraper.TAdAllianceListenerWraper",
                    new TAdAllianceListener(this));

                AndroidJavaObject requestBuilder =
                    new AndroidJavaObject("com.zero.common.bean.TAdRequestBody$AdRequestBodyBuild");

                // Both settings go onto the same builder, and the returned builders are discarded.
                // build reads both settings.
                requestBuilder.Call<AndroidJavaObject>("showInterstitialAdByApk", true);
                requestBuilder.Call<AndroidJavaObject>("setAllianceListener", listenerWrap);

                AndroidJavaObject requestBody = requestBuilder.Call<AndroidJavaObject>("build");

                this._nativeAdObject =
                    new AndroidJavaObject(
                        "com.zero.mediation.ad.TInterstitialAd",
                        _androidNative.activity, this._adId);


                // The request body has to be in place before loadAd so the load callbacks reach
                // the wrapped listener.
                this._nativeAdObject.Call("setRequestBody", requestBody);

                this._nativeAdObject.Call("loadAd");
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                if (this._nativeAdObject != null)
                {
                    this._nativeAdObject.Call("show");
                    // Cleared right after show, so a second show without a new load logs an error
                    // instead of showing again.
                    this._nativeAdObject = null;
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }


        public class TAdAllianceListener : AndroidJavaProxy
        {
            /// <summary>
            /// Typed as the base class so that SSPBannerAd can reuse this listener.
            /// </summary>
            private SSPBaseAd _sspAd;

            public TAdAllianceListener(SSPBaseAd sspAd) : base("com.xm.tgdzz.ssplistenerwraper.RealAdListener")
            {
                _sspAd = sspAd;
            }


            public void onAllianceLoad()
            {
                // The native object is read through the base accessor at callback time. For a
                // banner, this is its TBannerAd.
                HandleNativeAdLoaded(_sspAd, this._sspAd.GetNativeAdObject());
            }

            public void onAllianceError(AndroidJavaObject adError)
            {
                // Only the error object's toString text is kept, so -1 is passed as the code.
                var error = adError.Call<string>("toString");
                HandleNativeAdError(_sspAd, -1, error);
            }

            public void onShow()
            {
            }

            public void onClicked()
            {
            }


            /// <summary>
            /// Closing the ad counts as Finished.
            /// </summary>
            public void onClosed()
            {
                // The same Finished result is reported for a banner that uses this listener.
                HandleNativeAdResult(_sspAd, AdResult.Finished);
            }

            /// <summary>
            /// These are empty handlers for the remaining interface methods. The proxy matches
            /// methods by name and argument types, so this overload is separate from the
            /// no-argument onAllianceLoad.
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
    }
}
