/*
 * IAdsProvider over MulAndroidNative, and the provider AdsCenter uses. It builds reward video,
 * interstitial and banner ads from the AdsServiceInfo IDs and keeps the newest cached ad of each
 * type. Init starts the main-thread runner, creates the cache, loads the settings and passes the
 * completion callback to the native Init, which reports the outcome. The other methods need Init
 * to have run first.
 */
using System;
using Fancy.Ads.ThirdParty.Mul;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderMul : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;

        private MulAndroidNative _androidNative;

        private AdsList<MulBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // FullScreenVideo, Splash and Banner report false; RewardVideo, Interstitial and any
            // other value report true.
            if (adType == AdType.FullScreenVideo || adType == AdType.Splash || adType == AdType.Banner)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler onComplete)
        {
            UnityThreadRunner.Init();
            _adsList = new AdsList<MulBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                // Init stops here when the settings asset is missing, and the callback never runs.
                throw new NullReferenceException(nameof(_adsServiceInfo));
            }
            _androidNative = new MulAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
        }

        public void OnDestroy()
        {

        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            MulBaseAd result = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new MulRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Interstitial:
                    result = new MulInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                case AdType.Banner:
                    result = new MulBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.FullScreenVideo:
                    break;
                // Splash has no case, so like FullScreenVideo it falls through to a null result
                // and an error log.
                default:
                    break;
            }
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
            return _adsList.GetAd(adType);
        }

        public void ClearCachedAd(AdType adType)
        {
            // Drops the cache reference only; nothing is called on the ad being removed.
            _adsList.SetAd(null, adType);
        }

        #endregion
    }
}
