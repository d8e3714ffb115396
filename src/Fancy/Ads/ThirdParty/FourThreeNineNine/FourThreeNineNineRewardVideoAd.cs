#if UNITY_ANDROID

using UnityEngine;

namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public class FourThreeNineNineRewardVideoAd : FourThreeNineNineBaseAd
    {
        public FourThreeNineNineRewardVideoAd(FourThreeNineNineAndroidNative androidNative, string adId) : base(androidNative, adId)
        {

        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");
            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                _nativeAdObject = new AndroidJavaObject("com.mob4399.adunion.AdUnionVideo", _androidNative.activity, _adId,
                       new OnAuVideoAdListener(this));
            });
            _androidNative.RunOnUIThread(javaRunnable);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show reward video....");

            AndroidJavaRunnable javaRunnable = new AndroidJavaRunnable(() =>
            {
                if (_nativeAdObject != null)
                {
                    _nativeAdObject.Call("show");
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            });

            _androidNative.RunOnUIThread(javaRunnable);
        }

        public class OnAuVideoAdListener : AndroidJavaProxy
        {

            FourThreeNineNineRewardVideoAd _rewardVideoAd;
            bool _completed;
            public OnAuVideoAdListener(FourThreeNineNineBaseAd ad) : base("com.mob4399.adunion.listener.OnAuVideoAdListener")
            {
                _rewardVideoAd = (FourThreeNineNineRewardVideoAd)ad;
            }

            void onVideoAdLoaded()
            {
                Debug.Log("onVideoAdLoaded...");
                AndroidAd.HandleNativeAdLoaded(_rewardVideoAd, _rewardVideoAd._nativeAdObject);
            }
            void onVideoAdShow()
            {
                Debug.Log("onVideoAdShow...");
            }
            void onVideoAdFailed(string message)
            {
                Debug.Log("onVideoAdFailed...");
                AndroidAd.HandleNativeAdError(_rewardVideoAd, -1, message);

            }
            void onVideoAdClicked()
            {

            }
            // Closing before the video completes reports Skipped.
            void onVideoAdClosed()
            {
                if (!_completed)
                {
                    AndroidAd.HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
                }
            }
            void onVideoAdComplete()
            {
                Debug.Log("onVideoAdComplete...");
                _completed = true;
                AndroidAd.HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }
        }
    }
}
#endif
