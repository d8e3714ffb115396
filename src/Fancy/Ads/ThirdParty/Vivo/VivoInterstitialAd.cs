/*
 * Interstitial ad backed by one native object that is built on first load and dropped after it is
 * shown. Load runs on the UI thread: it builds the object with a listener if none is held, then
 * asks it to load. The listener reports ready, failed and closed events back to the ad, and
 * closing counts as Finished.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoInterstitialAd : VivoBaseAd
    {
        class IAdListener : AndroidJavaProxy
        {
            private VivoInterstitialAd _interactionAd;

            public IAdListener(VivoInterstitialAd interactionAd) : base("com.vivo.mobilead.listener.IAdListener")
            {
                _interactionAd = interactionAd;
            }

            public void onAdShow()
            {
                Debug.Log("onAdShow....");
            }

            /// <summary>
            /// The native error's code and message are passed on unchanged.
            /// </summary>
            public void onAdFailed(AndroidJavaObject vivoAdError)
            {
                int code = vivoAdError.Call<int>("getErrorCode");
                string msg = vivoAdError.Call<string>("getErrorMsg");
                HandleNativeAdError(_interactionAd, code, msg);
            }

            public void onAdReady()
            {
                // Passes the ad's current native object as the loaded object, read when the
                // callback fires.
                HandleNativeAdLoaded(_interactionAd, _interactionAd._nativeAdObject);
            }

            public void onAdClick()
            {
            }

            /// <summary>
            /// Closing the interstitial counts as Finished.
            /// </summary>
            public void onAdClosed()
            {
                HandleNativeAdResult(_interactionAd, AdResult.Finished);
            }
        }

        AndroidJavaObject sqInterstitial;

        public VivoInterstitialAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // A held object is reused, so loading twice before a show calls load on the same
                // object again.
                if (_nativeAdObject == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject(
                        "com.vivo.mobilead.interstitial.InterstitialAdParams$Builder",
                        _adId);
                    builder.Call<AndroidJavaObject>("setGameId", _androidNative.appId);
                    AndroidJavaObject interstitialAdParams = builder.Call<AndroidJavaObject>("build");
                    _nativeAdObject = new AndroidJavaObject("com.vivo.mobilead.interstitial.VivoInterstitialAd",
                        _androidNative.activity, interstitialAdParams, new IAdListener(this));
                }

                // Runs on every load, including the first one, right after the object is built.
                _nativeAdObject.Call("load");
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_nativeAdObject != null)
                {
                    // The reference is dropped after showAd, so the next load builds a fresh
                    // object and a second show without a load only logs an error.
                    _nativeAdObject.Call("showAd");
                    _nativeAdObject = null;
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }
    }
}
