/*
 * Shows a GDT splash ad inside a container added to the activity's content view. On the UI thread,
 * LoadNativeAd first builds a fresh container and then constructs the SplashAD against it, storing
 * the Java object at once. The listener reports the load only when the ad is presented, passing
 * that stored object. Dismissal reports Finished and a no-ad callback reports the SDK's error code
 * and message, while show and hide only toggle the container's visibility.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public class GDTSplashAd : GDTBaseAd
    {
        public const int SplashTimeout = 3000;

        /// <summary>
        /// CreateContainer replaces this on every load; before the first load it is null, and Show
        /// and Hide then do nothing.
        /// </summary>
        private AndroidJavaObject _relativeLayout;

        public GDTSplashAd(GDTAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // This must run before the constructor below, which receives _relativeLayout as
                // the ad's container.
                CreateContainer();

                // The last argument is the fetch delay passed to SplashAD; SplashTimeout is not
                // used here. The SplashAD is reported as loaded when its ad is presented.
                _nativeAdObject = new AndroidJavaObject("com.qq.e.ads.splash.SplashAD", _androidNative.activity,
                    _relativeLayout, null, _androidNative.appId, _adId, new SplashADListener(this), 0);
            });

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                }
            });

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void HideNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                }
            });

            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// It is called only inside LoadNativeAd's UI-thread runnable, because it adds and removes
        /// views.
        /// </summary>
        private void CreateContainer()
        {
            var activity = _androidNative.activity;

            var resources = activity.Call<AndroidJavaObject>("getResources");
            var resourceId = resources.Call<int>("getIdentifier", "content", "id", "android");
            var contentView = activity.Call<AndroidJavaObject>("findViewById", resourceId);

            // A reload takes the earlier container off the screen first.
            if (_relativeLayout != null)
            {
                contentView.Call("removeView", _relativeLayout);
            }
            _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);

            // The container takes the full width, and its height wraps the splash content.
            var clayoutParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams",
                MATCH_PARENT, WRAP_CONTENT);
            contentView.Call("addView", _relativeLayout, clayoutParams);
        }

        private class SplashADListener : AndroidJavaProxy
        {
            private readonly GDTSplashAd _splashAd;

            public SplashADListener(GDTSplashAd splashAd) : base("com.qq.e.ads.splash.SplashADListener")
            {
                _splashAd = splashAd;
            }

            private void onADDismissed()
            {
                Debug.Log("onADDismissed...");
                AndroidAd.HandleNativeAdResult(_splashAd, AdResult.Finished);
            }


            /// <summary>
            /// The error code and message are read from the Java error object and passed on
            /// unchanged.
            /// </summary>
            private void onNoAD(AndroidJavaObject adError)
            {
                Debug.Log("onNoAD...");
                var errorCode = adError.Call<int>("getErrorCode");
                var errorMsg = adError.Call<string>("getErrorMsg");
                AndroidAd.HandleNativeAdError(_splashAd, errorCode, errorMsg);
            }

            private void onADPresent()
            {
                Debug.Log("onADPresent...");
                // Presentation stands in for the load callback and passes the SplashAD object
                // stored by LoadNativeAd.
                AndroidAd.HandleNativeAdLoaded(_splashAd, _splashAd._nativeAdObject);
            }

            private void onADClicked()
            {
            }

            /// <summary>
            /// Countdown ticks are ignored, so no progress is reported.
            /// </summary>
            private void onADTick(long millisUntilFinished)
            {
            }

            private void onADExposure()
            {
            }
        }
    }
}
