/*
 * Creates ads from one shared native bridge and keeps at most one cached ad per type. Init must
 * run first. It starts the Unity-thread runner, makes the cache, loads the ad ids and starts the
 * native SDK, which reports back through onComplete. ReqeustNewAd then builds a fresh ad of the
 * asked type from the bridge and the matching id. FindCachedAd and ClearCachedAd read and empty
 * the cache slot for a type.
 */
using System;
using Fancy.Ads.ThirdParty.Oppo;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderOppo : IAdsProvider
    {
        private AdsServiceInfo _adsServiceInfo;
        private OppoAndroidNative _androidNative;
        private AdsList<OppoBaseAd> _adsList;

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // FullScreenVideo is the only type refused, matching the switch in ReqeustNewAd, which
            // has no object for it.
            if (adType == AdType.FullScreenVideo)
            {
                return false;
            }

            return true;
        }


        public void Init(InitCompleteHandler onComplete)
        {
            // The runner is set up before the native init because the completion callback is
            // posted back through it.
            UnityThreadRunner.Init();
            _adsList = new AdsList<OppoBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            // A missing service info stops Init before any native call, with the field name as the
            // message.
            if (_adsServiceInfo == null) throw new NullReferenceException(nameof(_adsServiceInfo));
            _androidNative = new OppoAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Builds a new ad on every call and never reuses the cached one. It needs Init to have
        /// run, since the ids and the bridge come from there.
        /// </summary>
        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            OppoBaseAd ad = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                {
                    ad = new OppoRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                }
                case AdType.Interstitial:
                {
                    ad = new OppoInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                }
                case AdType.Banner:
                {
                    ad = new OppoBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                }
                case AdType.Splash:
                {
                    ad = new OppoSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                }
                case AdType.FullScreenVideo:
                    break;
            }

            // FullScreenVideo, or any value without a case, leaves ad null. The error is then
            // logged, nothing is cached and null is returned.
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
            // Storing null empties the slot for this type and leaves the ad object itself
            // untouched.
            _adsList.SetAd(null, adType);
        }
    }
}
