/*
 * Creates ads from one shared native bridge and caches at most one ad per type. Init starts the
 * Unity-thread runner, makes the cache, loads the ad ids and starts the native SDK. It also hands
 * the bridge to the fetcher singleton, which reward videos use to build their native object.
 * ReqeustNewAd builds a fresh ad from the bridge and the id for the type. The find and clear
 * methods read and empty the cache slot.
 */
using System;
using Fancy.Ads.ThirdParty.Vivo;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderVivo : IAdsProvider
    {
        private AdsServiceInfo _adsServiceInfo;
        private VivoAndroidNative _androidNative;
        private AdsList<VivoBaseAd> _adsList;

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // FullScreenVideo is the only refused type; ReqeustNewAd has no object for it.
            if (adType == AdType.FullScreenVideo)
            {
                return false;
            }

            return true;
        }


        public void Init(InitCompleteHandler onComplete)
        {
            // The runner is set up first, because the SDK completion is posted back to the Unity
            // thread through it.
            UnityThreadRunner.Init();
            _adsList = new AdsList<VivoBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null) throw new NullReferenceException(nameof(_adsServiceInfo));
            _androidNative = new VivoAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
            // The fetcher reads the bridge's activity and appId when it builds the reward video
            // object. So this must happen before the first reward video load.
            VivoAdFetcher.instance.SetAndroidNative(_androidNative);
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Always builds a new ad. It needs Init to have run, because the ids and the bridge come
        /// from there.
        /// </summary>
        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            VivoBaseAd ad = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                {
                    ad = new VivoRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                }
                case AdType.Interstitial:
                {
                    ad = new VivoInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                }
                case AdType.Banner:
                {
                    ad = new VivoBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                }
                case AdType.Splash:
                {
                    ad = new VivoSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                }
                case AdType.FullScreenVideo:
                    break;
            }

            // A null ad (FullScreenVideo or an unknown value) is logged and returned as null
            // without touching the cache.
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
            // Storing null only empties the slot; the ad keeps its handlers.
            _adsList.SetAd(null, adType);
        }
    }
}
