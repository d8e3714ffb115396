/*
 * IAdsProvider over GDTAndroidNative that builds reward video, interstitial, banner and splash ads
 * and caches the newest ad of each type. Init starts the main-thread runner, creates the cache,
 * loads the AdsServiceInfo asset and passes the completion callback to the native Init.
 * FullScreenVideo and values with no case produce null and an error log.
 */
using System;
using Fancy.Ads.ThirdParty.GDT;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderGDT : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;
        private GDTAndroidNative _androidNative;
        private AdsList<GDTBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            if (adType == AdType.FullScreenVideo || adType == AdType.Interstitial)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler onComplete)
        {
            // The runner is created during Init so that the instance already exists when native
            // callbacks queue work through it from other threads.
            UnityThreadRunner.Init();
            _adsList = new AdsList<GDTBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                // Init throws when the settings asset cannot be loaded, and onComplete is then
                // never called.
                throw new NullReferenceException("_adsServiceInfo");
            }
            _androidNative = new GDTAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
        }

        public void OnDestroy()
        {
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            GDTBaseAd result = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new GDTRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Interstitial:
                    result = new GDTInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                case AdType.Banner:
                    result = new GDTBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.Splash:
                    result = new GDTSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                case AdType.FullScreenVideo:
                    break;
                default:
                    break;
            }
            // A request with cached set replaces whatever ad was already in that slot, without
            // calling anything on the old ad.
            if (result != null)
            {
                if (cached)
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
            // Returns null for a type that was never requested with cached set, or that has been
            // cleared since.
            return _adsList.GetAd(adType);
        }

        public void ClearCachedAd(AdType adType)
        {
            _adsList.SetAd(null, adType);
        }

        #endregion
    }
}
