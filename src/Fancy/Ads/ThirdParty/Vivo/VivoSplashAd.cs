/*
 * Creates the native splash object once per ad on the UI thread. The listener turns present,
 * dismissed and no-ad events into loaded, Finished and error results. Hiding reaches the SDK
 * object's splash container through Java reflection and sets it to gone.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    /// <summary>
    /// Splash ad that the SDK fetches and shows on its own once created, so ShowNativeAd does
    /// nothing.
    /// </summary>
    public class VivoSplashAd : VivoBaseAd
    {
        /// <summary>
        /// Click events are only logged; present, dismiss and no-ad events drive the ad's state.
        /// </summary>
        class SplashADListener : AndroidJavaProxy
        {
            private VivoSplashAd _splashAd;

            public SplashADListener(VivoSplashAd splashAd) : base("com.vivo.ad.splash.SplashAdListener")
            {
                _splashAd = splashAd;
            }

            public void onADDismissed()
            {
                Debug.Log("onADDismissed...");
                HandleNativeAdResult(_splashAd, AdResult.Finished);
            }

            public void onNoAD(AndroidJavaObject adError)
            {
                Debug.Log("onNoAD...");
                // The native error's code and message are passed on unchanged.
                int code = adError.Call<int>("getErrorCode");
                string msg = adError.Call<string>("getErrorMsg");
                HandleNativeAdError(_splashAd, code, msg);
            }

            public void onADPresent()
            {
                Debug.Log("onADPresent...");
                HandleNativeAdLoaded(_splashAd, _splashAd._nativeAdObject);
            }

            public void onADClicked()
            {
                Debug.Log("onADClicked...");
            }
        }

        /// <summary>
        /// Passed to setFetchTimeout on the params builder.
        /// </summary>
        public const int SplashTimeout = 3000;

        public VivoSplashAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        /// <summary>
        /// Creates the splash only once per ad. Loaded is reported when the SDK presents the ad.
        /// </summary>
        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // A second load on the same ad does nothing once the object exists, so a splash is
                // fetched only once per ad instance.
                if (_nativeAdObject == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject(
                        "com.vivo.mobilead.splash.SplashAdParams$Builder",
                        _adId);
                    builder.Call<AndroidJavaObject>("setFetchTimeout", SplashTimeout);
                    // Fixed app title and description strings are set on the params before build.
                    builder.Call<AndroidJavaObject>("setAppTitle", "糖果大作战");
                    builder.Call<AndroidJavaObject>("setAppDesc", "甜蜜之旅");
                    builder.Call<AndroidJavaObject>("setGameId", _androidNative.appId);
                    AndroidJavaObject splashAdParams = builder.Call<AndroidJavaObject>("build");
                    // Unlike the other ad types, the constructor takes the listener before the
                    // params.
                    _nativeAdObject = new AndroidJavaObject("com.vivo.mobilead.splash.VivoSplashAd",
                        _androidNative.activity, new SplashADListener(this), splashAdParams);
                    Debug.Log("splash start finish.....");
                }
            });
            Debug.Log("splash start .....");
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
        }

        /// <summary>
        /// The private field mSplashContainerView is read by reflection and setAccessible is called
        /// first. If the SDK has no field by that name, getDeclaredField throws.
        /// </summary>
        protected override void HideNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_nativeAdObject != null)
                {
                    AndroidJavaObject field = _nativeAdObject.Call<AndroidJavaObject>("getClass")
                        .Call<AndroidJavaObject>("getDeclaredField", "mSplashContainerView");
                    field.Call("setAccessible", true);
                    field.Call<AndroidJavaObject>("get", _nativeAdObject).Call("setVisibility", View.Gone);
                    Debug.Log("hide splash...........");
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }
    }
}
