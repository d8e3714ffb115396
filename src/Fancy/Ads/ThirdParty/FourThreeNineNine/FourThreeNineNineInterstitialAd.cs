using UnityEngine;

#if UNITY_ANDROID

namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public class FourThreeNineNineInterstitialAd : FourThreeNineNineBaseAd
    {
        AndroidJavaObject sqInterstitial;

        public FourThreeNineNineInterstitialAd(FourThreeNineNineAndroidNative androidNative, string adId) : base(androidNative, adId)
        {

        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                _nativeAdObject = new AndroidJavaObject("com.mob4399.adunion.AdUnionInterstitial", _androidNative.activity, _adId,
    new OnAuInterstitialAdListener(this));
            });
            _androidNative.RunOnUIThread(javaRunnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                if (_nativeAdObject != null)
                {
                    _nativeAdObject.Call("show");
                    _nativeAdObject = null;
                   
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            });
            _androidNative.RunOnUIThread(javaRunnable);
        }

        class OnAuInterstitialAdListener : AndroidJavaProxy
        {

            FourThreeNineNineInterstitialAd _interstitialAd;
            public OnAuInterstitialAdListener(FourThreeNineNineInterstitialAd interstitialAd)
                : base("com.mob4399.adunion.listener.OnAuInterstitialAdListener")
            {
                _interstitialAd = interstitialAd;
            }

            public void onInterstitialLoaded()
            {
                AndroidAd.HandleNativeAdLoaded(_interstitialAd, _interstitialAd._nativeAdObject);
            }

            public void onInterstitialLoadFailed(string message)
            {
                AndroidAd.HandleNativeAdError(_interstitialAd, -1, message);

            }

            public void onInterstitialClicked()
            {

            }

            public void onInterstitialClosed()
            {
                AndroidAd.HandleNativeAdResult(_interstitialAd, AdResult.Finished);
            }
        }
    }

}
#endif
