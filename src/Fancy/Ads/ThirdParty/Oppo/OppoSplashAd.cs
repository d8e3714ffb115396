/*
 * Requests a mob-ad SDK splash ad. The native splash is built on the Android UI thread, with a
 * params object and a listener passed to its constructor. No separate load or show call is made,
 * and ShowNativeAd is empty. The listener reports dismissal as Finished and failures as errors,
 * and HideNativeAd destroys the native splash.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    public class OppoSplashAd : OppoBaseAd
    {
        /// <summary>
        /// Declared as long so setFetchTimeout resolves to a Java long parameter.
        /// </summary>
        public const long SplashTimeout = 3000;

        public OppoSplashAd(OppoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaObject paramsBuilder =
                    new AndroidJavaObject("com.oppo.mobad.api.params.SplashAdParams$Builder");

                paramsBuilder.Call<AndroidJavaObject>("setFetchTimeout", SplashTimeout);
                // Each setter's returned builder is discarded. All of them act on the same builder
                // before build.
                paramsBuilder.Call<AndroidJavaObject>("setShowPreLoadPage", false);

                paramsBuilder.Call<AndroidJavaObject>("setTitle", "糖果大作战");
                paramsBuilder.Call<AndroidJavaObject>("setDesc", "放松解压神器");

                AndroidJavaObject splashParams = paramsBuilder.Call<AndroidJavaObject>("build");


                // Constructing the SplashAd with its listener and params is the whole request; no
                // loadAd call follows.
                this._nativeAdObject = new AndroidJavaObject("com.oppo.mobad.api.ad.SplashAd",
                    this._androidNative.activity, this._adId, new ISplashAdListener(this), splashParams);
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            
        }

        protected override void HideNativeAd()
        {
            AndroidJavaRunnable runnable = () =>
            {
                if (this._nativeAdObject != null)
                {
                    // destroyAd runs only once a load has created the native object. The field is
                    // not cleared afterwards.
                    this._nativeAdObject.Call("destroyAd");
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        private class ISplashAdListener : AndroidJavaProxy
        {
            private OppoSplashAd _splashAd;

            public ISplashAdListener(OppoSplashAd splashAd) : base("com.oppo.mobad.api.listener.ISplashAdListener")
            {
                _splashAd = splashAd;
            }

            public void onAdDismissed()
            {
                Debug.Log("onADDismissed...");

                // Dismissal is the only callback that produces a result. Show and click only log.
                HandleNativeAdResult(_splashAd, AdResult.Finished);
            }

            public void onAdShow()
            {
                Debug.Log("onAdShow...");
            }

            public void onAdFailed(string message)
            {
                Debug.Log("onAdFailed...");
                // The SDK supplies only a message, so -1 is passed as the code.
                HandleNativeAdError(_splashAd, -1, message);
            }

            public void onAdClick()
            {
                Debug.Log("onADClicked...");
            }
        }
    }
}
