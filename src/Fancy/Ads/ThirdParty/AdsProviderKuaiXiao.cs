/*
 * IAdsProvider over KXAndroidNative that builds reward video, interstitial, full-screen video,
 * banner and splash ads, each from its own ID field in the AdsServiceInfo asset. Init loads the
 * settings, starts the native bridge with the app ID and product name, creates the main-thread
 * runner and then reports success synchronously. The newest cached ad of each type stays in an
 * AdsList until it is replaced or cleared.
 */
using System;
using Fancy.Ads.ThirdParty.KuaiXiao;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderKuaiXiao : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;
        private KXAndroidNative _androidNative;
        private AdsList<KXBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // Banner and Interstitial report unsupported; every other type reports true.
            if (adType == AdType.Banner || adType == AdType.Interstitial)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler initComplete)
        {
            _adsList = new AdsList<KXBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                throw new NullReferenceException(nameof(_adsServiceInfo));
            }
            _androidNative = new KXAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), Application.productName);
            UnityThreadRunner.Init();
            if (initComplete != null)
            {
                // The callback always receives true, because a failure earlier in Init throws
                // instead of returning.
                initComplete(true);
            }
        }

        public void OnDestroy()
        {
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            KXBaseAd result = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new KXRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Interstitial:
                    result = new KXInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                case AdType.FullScreenVideo:
                    // FullScreenVideo uses its own fullScreenVideoId field, which only this
                    // provider reads.
                    result = new KXFullScreenVideoAd(_androidNative, _adsServiceInfo.fullScreenVideoId);
                    break;
                case AdType.Banner:
                    result = new KXBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.Splash:
                    result = new KXSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                // Values outside the listed cases leave result null, which is logged and returned.
                default:
                    break;
            }
            if (result != null)
            {
                if (cached)
                {
                    // The previous cached ad of this type is overwritten, not destroyed.
                    _adsList.SetAd(result, adType);
                }
            }
            else
            {
                Debug.LogError("Failed to request ad. " + adType);
            }
            return result;
        }

        public AbstractAd FindCachedAd(AdType adType)
        {
            return _adsList.GetAd(adType);
        }

        public void ClearCachedAd(AdType adType)
        {
            _adsList.SetAd(null, adType);
        }

        #endregion
    }
}
