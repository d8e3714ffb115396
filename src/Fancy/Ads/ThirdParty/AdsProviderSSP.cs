/*
 * Creates ads of each supported type from one shared native bridge and caches at most one per
 * type. Init has to come first: it starts the Unity-thread runner, makes the cache, loads the ad
 * ids and starts the native SDK, whose completion is passed to onComplete. ReqeustNewAd builds a
 * fresh ad from the bridge and the id for the type. ClearCachedAd also detaches the completion
 * handler of the ad it drops.
 */
using Fancy.Ads.ThirdParty.SSP;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderSSP : IAdsProvider
    {
        private AdsServiceInfo _adsServiceInfo;
        private SSPAndroidNative _androidNative;
        private AdsList<SSPBaseAd> _adsList;

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // FullScreenVideo is the only type refused; ReqeustNewAd has no case that builds one.
            if (adType == AdType.FullScreenVideo)
            {
                return false;
            }

            return true;
        }


        public void Init(InitCompleteHandler onComplete)
        {
            // The runner must exist before the native init, because the completion callback is
            // sent to the Unity thread through it.
            UnityThreadRunner.Init();
            _adsList = new AdsList<SSPBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            // Init stops here, before any native call, when no service info can be loaded.
            if (_adsServiceInfo == null) throw new System.NullReferenceException(nameof(_adsServiceInfo));
            _androidNative = new SSPAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Each call constructs a new ad. With cached set, it becomes what FindCachedAd returns for
        /// adType until it is replaced or cleared.
        /// </summary>
        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            SSPBaseAd ad = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                {
                    ad = new SSPRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                }
                case AdType.Interstitial:
                {
                    ad = new SSPInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                }
                case AdType.Banner:
                {
                    ad = new SSPBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                }
                case AdType.Splash:
                {
                    ad = new SSPSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                }
                case AdType.FullScreenVideo:
                    break;
            }

            // For FullScreenVideo, ad stays null: the error is logged, nothing is cached and null
            // is returned.
            if (ad != null)
            {
                if (cached)
                {
                    _adsList.SetAd(ad, adType);
                }
            }
            else
            {
                Debug.LogError("Failed to request ad. " + adType);
            }

            return ad;
        }

        public AbstractAd FindCachedAd(AdType adType)
        {
            return _adsList.GetAd(adType);
        }

        public void ClearCachedAd(AdType adType)
        {
            // Before the cached ad is dropped, its completion handler is set to null, so an ad
            // that still finishes later does not reach the old handler.
            var ad = _adsList.GetAd(adType);
            if (ad != null)
            {
                ad.SetAdCompleteHandler(null);
            }
            _adsList.SetAd(null, adType);
        }
    }
}
