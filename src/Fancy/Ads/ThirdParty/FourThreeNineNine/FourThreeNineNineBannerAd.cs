#if UNITY_ANDROID

using UnityEngine;


namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public class FourThreeNineNineBannerAd : FourThreeNineNineBaseAd
    {
        AndroidJavaObject _relativeLayout;

        public FourThreeNineNineBannerAd(FourThreeNineNineAndroidNative androidNative, string adId) : base(androidNative, adId)
        {

        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                _nativeAdObject = new AndroidJavaObject("com.mob4399.adunion.AdUnionBanner");
                _nativeAdObject.Call("loadBanner", _androidNative.activity, _adId, new OnAuBannerAdListener(this));
            });
            _androidNative.RunOnUIThread(javaRunnable);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show banner ....");

            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                if (_relativeLayout == null)
                {
                    AndroidJavaObject activity = _androidNative.activity;
                    AndroidJavaObject resource = activity.Call<AndroidJavaObject>("getResources");
                    int identifier = resource.Call<int>("getIdentifier", "content", "id", "android");
                    AndroidJavaObject content = activity.Call<AndroidJavaObject>("findViewById", identifier);
                    _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
                    AndroidJavaObject relativeParams = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
                    content.Call("addView", _relativeLayout, relativeParams);

                    AndroidJavaObject bannerParams = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, WRAP_CONTENT);
                    bannerParams.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
                    _relativeLayout.Call("addView", _nativeAdObject, bannerParams);
                }

                _relativeLayout.Call("setVisibility", View.Visible);
            });
            _androidNative.RunOnUIThread(javaRunnable);
        }

        protected override void HideNativeAd()
        {
            Debug.Log("hide banner....");
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                });
                _androidNative.RunOnUIThread(javaRunnable);
            }
        }

        class OnAuBannerAdListener : AndroidJavaProxy
        {
            FourThreeNineNineBannerAd _bannerAd;

            public OnAuBannerAdListener(FourThreeNineNineBannerAd bannerAd) : base("com.mob4399.adunion.listener.OnAuBannerAdListener")
            {
                _bannerAd = bannerAd;
            }

            void onBannerLoaded(AndroidJavaObject bannerView)
            {
                AndroidAd.HandleNativeAdLoaded(_bannerAd, bannerView);
            }

            void onBannerFailed(string message)
            {
                AndroidAd.HandleNativeAdError(_bannerAd, -1, message);
            }
            void onBannerClicked()
            {

            }
            void onBannerClosed()
            {

            }
        }
    }
}
#endif
