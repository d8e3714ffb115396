/*
 * Static facade that sends every ad call to one IAdsProvider, which the static constructor fixes
 * to AdsProviderMul. Init must run first, because the provider loads its settings and builds its
 * ad cache there. After that, callers preload, show and hide ads by AdType. The show and preload
 * paths look up the provider's cached ad for that type. They ask the provider for a new cached ad
 * when none exists or, on the "once" paths, when the cached one is already shown.
 */
using Fancy.Ads.ThirdParty;
using UnityEngine;

namespace Fancy.Ads
{
    public static class AdsCenter
    {
        #region PublicFields

        public static readonly IAdsProvider AdsProvider;

        #endregion

        static AdsCenter()
        {
            // Every member of this class goes through this instance, so this is the one place
            // where the ad backend is selected.
            AdsProvider = new AdsProviderMul();
        }

        #region PublicMethods

        public static void Init()
        {
            AdsProvider.Init(null);
        }

        public static void Init(InitCompleteHandler onInitComplete)
        {
            AdsProvider.Init(onInitComplete);
        }

        public static void OnDestroy()
        {
            AdsProvider.OnDestroy();
        }

        public static bool IsAvailable()
        {
            return AdsProvider.IsAvailable();
        }

        public static bool IsAdTypeSupported(AdType adType)
        {
            return AdsProvider.IsAdTypeSupported(adType);
        }

        public static void PreloadAd(AdType adType)
        {
            var ad = AdsProvider.FindCachedAd(adType);
            // An unshown cached ad is left alone, so preloading twice does not start a second ad;
            // only a missing or already shown ad is replaced by a fresh cached request.
            if (ad == null || ad.IsShown())
            {
                ad = AdsProvider.ReqeustNewAd(adType, true);
                if (ad != null)
                {
                    ad.Preload();
                }
            }
        }

        public static void ShowAdOnce(AdType adType)
        {
            ShowAdOnce(adType, null);
        }

        public static void ShowAdOnce(AdType adType, AbstractAd.AdCompleteHandler onComplete)
        {
            var ad = AdsProvider.FindCachedAd(adType);
            if (ad == null || ad.IsShown())
            {
                ad = AdsProvider.ReqeustNewAd(adType, true);
            }
            if (ad != null)
            {
                ad.Show(onComplete);
            }
            else
            {
                // When the provider cannot build the type, the handler still runs with null, so
                // callers waiting on completion are not left waiting.
                if(onComplete != null)
                {
                    onComplete(ad);
                }
            }
        }

        public static void ShowAd(AdType adType)
        {
            var ad = AdsProvider.FindCachedAd(adType);
            // Unlike ShowAdOnce, this re-shows the cached ad even after IsShown returns true.
            if (ad == null)
            {
                ad = AdsProvider.ReqeustNewAd(adType, true);

            }
            if(ad != null)
            {
                ad.Show(null);
            }
        }

        public static void HideAd(AdType adType)
        {
            HideAd(adType, false);
        }

        public static void HideAd(AdType adType, bool cleanUp)
        {
            var ad = AdsProvider.FindCachedAd(adType);
            if (ad != null)
            {
                ad.Hide();
                // Clearing the slot makes the next show or preload request a fresh ad.
                if (cleanUp)
                {
                    AdsProvider.ClearCachedAd(adType);
                }
            }
        }

        #endregion
    }
}
