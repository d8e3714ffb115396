/*
 * Sets up a GDT interstitial on top of GDTBaseAd, where load and show each post a runnable to the
 * Android UI thread through the shared bridge. The nested IAdListener proxy maps SDK callbacks to
 * the base handlers: a failure becomes an error report and readiness becomes a loaded report.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public class GDTInterstitialAd : GDTBaseAd
    {
        private AndroidJavaObject sqInterstitial;

        public GDTInterstitialAd(GDTAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
            });
                _androidNative.RunOnUIThread(runnable);
        }

        class IAdListener : AndroidJavaProxy
        {
            GDTInterstitialAd _interactionAd;

            public IAdListener(GDTInterstitialAd interactionAd) : base("com.GDT.mobilead.listener.IAdListener")
            {
                _interactionAd = interactionAd;
            }

            void onAdShow()
            {
                Debug.Log("onAdShow....");
            }

            /// <summary>
            /// Pulls the code and message out of the SDK error object and hands them to
            /// HandleNativeAdError.
            /// </summary>
            void onAdFailed(AndroidJavaObject adError)
            {
                int errorCode = adError.Call<int>("getErrorCode");
                string errorMsg = adError.Call<string>("getErrorMsg");
                HandleNativeAdError(_interactionAd, errorCode, errorMsg);
            }

            void onAdReady()
            {
                // Reports loaded with whatever _nativeAdObject holds at that moment.
                HandleNativeAdLoaded(_interactionAd, _interactionAd._nativeAdObject);
            }

            /// <summary>
            /// The click and close callbacks do nothing, so closing the interstitial sends no
            /// result.
            /// </summary>
            void onAdClick()
            {
                
            }

            void onAdClosed()
            {
                
            }
        }
    }
}
