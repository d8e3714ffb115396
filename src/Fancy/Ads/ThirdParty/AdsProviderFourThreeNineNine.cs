/*
 * IAdsProvider over FourThreeNineNineAndroidNative that builds reward video, interstitial, banner
 * and splash ads from the IDs in the AdsServiceInfo asset. It keeps one cached ad per type. Init
 * creates the main-thread runner first, then the cache, then passes the caller's completion
 * callback to the native Init, so the native side reports success or failure rather than this
 * class. ReqeustNewAd, FindCachedAd and ClearCachedAd depend on the cache and settings that Init
 * sets up.
 */
using System;
using Fancy.Ads.ThirdParty.FourThreeNineNine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderFourThreeNineNine : IAdsProvider
    {
        #region PrivateFields

        private AdsServiceInfo _adsServiceInfo;

        private FourThreeNineNineAndroidNative _androidNative;

        private AdsList<FourThreeNineNineBaseAd> _adsList;

        #endregion

        #region PublicMethods

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            // Only FullScreenVideo is reported as unsupported, and it is also the type for which
            // ReqeustNewAd leaves the result null.
            if (adType == AdType.FullScreenVideo)
            {
                return false;
            }
            return true;
        }

        public void Init(InitCompleteHandler onComplete)
        {
            UnityThreadRunner.Init();
            _adsList = new AdsList<FourThreeNineNineBaseAd>();
            _adsServiceInfo = ServiceInfoProvider.LoadAdsServiceInfo();
            if (_adsServiceInfo == null)
            {
                throw new NullReferenceException("_adsServiceInfo");
            }
            _androidNative = new FourThreeNineNineAndroidNative();
            _androidNative.Init(_adsServiceInfo.GetAppId(), onComplete);
        }

        public void OnDestroy()
        {
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            FourThreeNineNineBaseAd result = null;
            switch (adType)
            {
                case AdType.RewardVideo:
                    result = new FourThreeNineNineRewardVideoAd(_androidNative, _adsServiceInfo.rewardVideoId);
                    break;
                case AdType.Interstitial:
                    // Interstitial ads are built from the interactionAdsId field.
                    result = new FourThreeNineNineInterstitialAd(_androidNative, _adsServiceInfo.interactionAdsId);
                    break;
                case AdType.Banner:
                    result = new FourThreeNineNineBannerAd(_androidNative, _adsServiceInfo.bannerId);
                    break;
                case AdType.Splash:
                    result = new FourThreeNineNineSplashAd(_androidNative, _adsServiceInfo.splashAdsId);
                    break;
                case AdType.FullScreenVideo:
                    break;
            }
            // A null result is only logged; callers receive null and must handle it, as AdsCenter
            // does.
            if (result != null)
            {
                if (cached)
                {
                    _adsList.SetAd(result, adType);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("Failed to request ad. " + adType);
            }
            return result;
        }

        public AbstractAd FindCachedAd(AdType adType)
        {
            return _adsList.GetAd(adType);
        }

        public void ClearCachedAd(AdType adType)
        {
            // Only the reference is dropped; nothing is called on the ad being removed.
            _adsList.SetAd(null, adType);
        }

        #endregion
    }
}
