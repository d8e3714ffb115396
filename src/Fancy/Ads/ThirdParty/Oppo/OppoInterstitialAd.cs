/*
 * Loads and shows a mob-ad SDK interstitial, making every native call on the Android UI thread
 * through OppoAndroidNative. Each load creates a new native ad and a new listener. The listener
 * reports ready, failure and close to the shared ad handlers.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    /// <summary>
    /// OPPO interstitial; a loaded ad is reported only through onAdReady, and closing it counts as
    /// Finished.
    /// </summary>
    public class OppoInterstitialAd : OppoBaseAd
    {
        public OppoInterstitialAd(OppoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                this._nativeAdObject = new AndroidJavaObject("com.oppo.mobad.api.ad.InterstitialAd",
                    this._androidNative.activity, this._adId);
                // The listener is attached before loadAd so that this request's ready callback is
                // not missed.
                this._nativeAdObject.Call("setAdListener", new IInterstitialAdListener(this));

                this._nativeAdObject.Call("loadAd");
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                // If show comes before any load has run, the call is skipped and no result is
                // reported.
                if (this._nativeAdObject != null)
                {
                    this._nativeAdObject.Call("showAd");
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }


        private class IInterstitialAdListener : AndroidJavaProxy
        {
            /// <summary>
            /// Lets the callbacks reach the ad's handlers and its current native object.
            /// </summary>
            private OppoInterstitialAd _interactionAd;

            public IInterstitialAdListener(OppoInterstitialAd interactionAd) : base(
                "com.oppo.mobad.api.listener.IInterstitialAdListener")
            {
                _interactionAd = interactionAd;
            }

            public void onAdShow()
            {
                Debug.Log("onAdShow....");
            }

            public void onAdFailed(string message)
            {
                // The SDK supplies only a message, so -1 is passed as the code.
                HandleNativeAdError(_interactionAd, -1, message);
            }

            public void onAdReady()
            {
                // _nativeAdObject is read when the callback fires, not when the load was
                // requested.
                HandleNativeAdLoaded(this._interactionAd, _interactionAd._nativeAdObject);
            }

            public void onAdClick()
            {
            }

            public void onAdClose()
            {
                HandleNativeAdResult(_interactionAd, AdResult.Finished);
            }
        }
    }
}
