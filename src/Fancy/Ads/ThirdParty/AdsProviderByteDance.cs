/*
 * IAdsProvider backed by BDAndroidNative that builds reward video, banner and splash ads and keeps
 * the latest cached ad of each type in an AdsList. Init loads the AdsServiceInfo asset, starts the
 * native bridge with the app ID and product name, creates the main-thread runner and reports
 * success synchronously. The other methods expect Init to have run, because the cache and settings
 * are null until then.
 */
using System;
using Fancy.Ads.ThirdParty.ByteDance;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderByteDance : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;
        private BDAndroidNative _androidNative;
        private AdsList<BDBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }
        
        /// <summary>
        /// Interstitial and FullScreenVideo report false, matching ReqeustNewAd, which builds
        /// nothing for them.
        /// </summary>
        public bool IsAdTypeSupported(AdType adType)
        {
            if (adType == AdType.FullScreenVideo || adType == AdType.Interstitial)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler initComplete)
        {
            _adsList = new AdsList<BDBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                // A missing settings asset stops Init here, before the native bridge is created or
                // the callback fires.
                throw new NullReferenceException(nameof(_adsServiceInfo));
            }
            _androidNative = new BDAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), Application.productName);
            UnityThreadRunner.Init();
            if (initComplete != null)
            {
                // Success is reported as soon as native Init returns, without waiting for any
                // native callback.
                initComplete(true);
            }
        }

        public void OnDestroy()
        {
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            BDBaseAd result = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new BDRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Banner:
                    result = new BDBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.Splash:
                    result = new BDSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                case AdType.Interstitial:
                    break;
                case AdType.FullScreenVideo:
                    break;
                default:
                    break;
            }
            if(result != null)
            {
                // An uncached request leaves the existing slot untouched, so FindCachedAd keeps
                // returning the older ad.
                if(cached)
                {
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
