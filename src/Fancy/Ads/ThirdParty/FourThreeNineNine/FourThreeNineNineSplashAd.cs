#if UNITY_ANDROID

using UnityEngine;

namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public class FourThreeNineNineSplashAd : FourThreeNineNineBaseAd
    {
        public const int SplashTimeout = 3000;
        AndroidJavaObject _relativeLayout;

        public FourThreeNineNineSplashAd(FourThreeNineNineAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject activity = _androidNative.activity;
                AndroidJavaObject resource = activity.Call<AndroidJavaObject>("getResources");
                int identifier = resource.Call<int>("getIdentifier", "content", "id", "android");
                AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", identifier);
                if (_relativeLayout != null)
                {
                    content.Call("removeView", _relativeLayout);
                }
                _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                AndroidJavaObject relativeParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                content.Call("addView", _relativeLayout, relativeParams);

                _nativeAdObject = new AndroidJavaObject("com.mob4399.adunion.AdUnionSplash");
                _nativeAdObject.Call("loadSplashAd", _androidNative.activity, _relativeLayout, _adId, new OnAuSplashAdListener(this));

                Debug.Log("splash start finish.....");
            });

            Debug.Log("splash start .....");
            _androidNative.RunOnUIThread(javaRunnable);
        }

        protected override void ShowNativeAd()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                });
                _androidNative.RunOnUIThread(javaRunnable);
            }
        }

        protected override void HideNativeAd()
        {
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                });
                _androidNative.RunOnUIThread(javaRunnable);
            }
        }

        class OnAuSplashAdListener : AndroidJavaProxy
        {
            FourThreeNineNineSplashAd _splashAd;

            public OnAuSplashAdListener(FourThreeNineNineSplashAd splashAd) : base("com.mob4399.adunion.listener.OnAuSplashAdListener")
            {
                _splashAd = splashAd;
            }

            void onSplashExposure()
            {
                AndroidAd.HandleNativeAdLoaded(_splashAd, _splashAd._nativeAdObject);
            }

            void onSplashDismissed()
            {
                Debug.Log("onADDismissed...");
                AndroidAd.HandleNativeAdResult(_splashAd, AdResult.Finished);
            }

            void onSplashLoadFailed(string message)
            {
                Debug.Log("onSplashLoadFailed...");
                AndroidAd.HandleNativeAdError(_splashAd, -1, message);
            }

            void onSplashClicked()
            {

            }
        }
    }
}
#endif
