/*
 * Loads and shows an interstitial through the native object that MZAdFetcher shares for the
 * Interstitial type. Load gets or reuses that object on the UI thread, which binds its listener to
 * this ad, and then asks it to load. Show plays the ad only if the SDK reports it ready; otherwise
 * nothing happens and no result is raised. InterstitialListener maps SDK callbacks onto the base
 * class: ready becomes loaded, and a failure becomes an error with code -1.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZInterstitialAd : MZBaseAd
    {
        public MZInterstitialAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        { }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // Get binds the shared listener to this instance, so callbacks reach it from this
                // load on. The null container and -1 duration are not used by Get.
                _nativeAdObject = MZAdFetcher.instance.Get(this, AdType.Interstitial, _androidNative.activity, _adId, null, -1);

                _nativeAdObject.Call("loadInterstitialAd");
            };
            _androidNative.RunOnUIThread(r);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // Readiness is checked on the UI thread just before showing. If the ad is not
                // ready, the request is dropped without any callback.
                if (_nativeAdObject.Call<bool>("isInterstitialAdReady"))
                {
                    _nativeAdObject.Call("showInterstitialAd", _androidNative.activity);
                }
            };
            _androidNative.RunOnUIThread(r);
        }

        /// <summary>
        /// One listener exists per ad type, shared through MZAdFetcher. Each load replaces the ad
        /// it reports to.
        /// </summary>
        public class InterstitialListener : AndroidJavaProxy, IMZAdBinder
        {
            private MZInterstitialAd _interactionAd;

            public InterstitialListener() : base("com.shenqi.sdk.listener.InterstitialListener") { }

            /// <summary>
            /// Show and click events are accepted but raise nothing.
            /// </summary>
            void onInterstitialAdShow()
            {

            }

            void onInterstitialAdClick()
            {

            }

            void onInterstitialAdFailed(string message)
            {
                HandleNativeAdError(_interactionAd, -1, message);
            }

            /// <summary>
            /// Closing the interstitial counts as Finished.
            /// </summary>
            void onInterstitialAdClose()
            {
                HandleNativeAdResult(_interactionAd, AdResult.Finished);
            }

            void onInterstitialAdReady()
            {
                HandleNativeAdLoaded(_interactionAd, _interactionAd._nativeAdObject);
            }

            public void BindAd(MZBaseAd ad)
            {
                _interactionAd = (MZInterstitialAd)ad;
            }
        }
    }
}
