/*
 * IAdsProvider over MZAndroidNative that, unlike the other providers, manages the lifetime of its
 * cached ads. Replacing or clearing a cached ad calls Destroy on it, and OnDestroy destroys every
 * cached ad and shuts down MZAdFetcher. Init loads the settings and starts the native bridge with
 * the app ID, product name and completion callback. It then hands that bridge to the MZAdFetcher
 * singleton.
 */
using System;
using Fancy.Ads.ThirdParty.MeiZu;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderMeiZu : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;

        private MZAndroidNative _androidNative;

        private AdsList<MZBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // Only FullScreenVideo is unsupported, and ReqeustNewAd also builds nothing for it.
            if (adType == AdType.FullScreenVideo)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler onComplete)
        {
            UnityThreadRunner.Init();
            _adsList = new AdsList<MZBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                throw new NullReferenceException("_adsServiceInfo");
            }
            _androidNative = new MZAndroidNative();
            _androidNative.Init(
                _adsServiceInfo.GetAppId(),
                Application.productName,
                onComplete);
            // MZAdFetcher.instance receives the same bridge object that the ads are built with.
            MZAdFetcher.instance.SetAndroidNative(_androidNative);
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            MZBaseAd result = null;

            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new MZRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Interstitial:
                    result = new MZInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                case AdType.Banner:
                    result = new MZBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.Splash:
                    result = new MZSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                case AdType.FullScreenVideo:
                    break;
            }

            if (result != null)
            {
                if (cached)
                {
                    // Because the old ad is destroyed before the new one is stored, a second
                    // cached request for a type ends the first ad; use an uncached request if the
                    // previous ad must stay alive.
                    ClearCachedAd(adType);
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
            // An empty slot skips Destroy and is just set to null again.
            var ad = _adsList.GetAd(adType);
            if (ad != null)
            {
                ad.Destroy();
            }
            _adsList.SetAd(null, adType);
        }

        public void OnDestroy()
        {
            // Slots keep their references after this loop; only Destroy is called on each non-null
            // ad.
            foreach (MZBaseAd ad in _adsList.ads)
            {
                if (ad != null)
                {
                    ad.Destroy();
                }
            }

            MZAdFetcher.instance.OnDestroy();
        }
        
        #endregion
    }
}
