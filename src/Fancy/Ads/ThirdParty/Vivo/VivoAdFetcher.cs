/*
 * Keeps one native ad object and one listener per ad type and reuses them across ad instances. Get
 * looks up the entry for the type and builds it on first use. For reward video it creates a
 * listener and a native video object from the bridge's activity and appId. Each call then points
 * the shared listener at the calling ad. SetAndroidNative must run before the first reward video
 * Get.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    //负责为每种类型的广告创建和缓存common视频类
    public class VivoAdFetcher
    {
        /// <summary>
        /// Set by the provider's Init. A reward video Get before that fails when it reads appId.
        /// </summary>
        private VivoAndroidNative _androidNative;

        /// <summary>
        /// Entries are only ever added, never removed, so the first reward video object built lives
        /// for the rest of the run.
        /// </summary>
        private Dictionary<AdType, VivoAdFetcherInfo> _adNativeObjDict = new Dictionary<AdType, VivoAdFetcherInfo>();

        private VivoAdFetcher()
        {
        }

        class VivoAdFetcherInfo
        {
            public AndroidJavaObject native;
            public VivoRewardVideoAd.VideoAdListener listener;
        }

        /// <summary>
        /// Returns the cached native object for adType and points its listener at the given ad.
        /// Only RewardVideo builds a native object and listener; other types get null. The
        /// activity, containerLayout and duration arguments are not read.
        /// </summary>
        public AndroidJavaObject Get(VivoBaseAd ad, AdType adType, AndroidJavaObject activity, string adId,
            AndroidJavaObject containerLayout, long duration)
        {
            VivoAdFetcherInfo info = null;
            _adNativeObjDict.TryGetValue(adType, out info);
            // For non-reward types the new info is neither stored nor filled, so every such call
            // returns null.
            if (info == null)
            {
                info = new VivoAdFetcherInfo();
                if (adType == AdType.RewardVideo)
                {
                    info.listener = new VivoRewardVideoAd.VideoAdListener();
                    _adNativeObjDict.Add(AdType.RewardVideo, info);

                    AndroidJavaObject builder = new AndroidJavaObject("com.vivo.mobilead.video.VideoAdParams$Builder", adId);
                    builder.Call<AndroidJavaObject>("setGameId", _androidNative.appId);
                    AndroidJavaObject videoAdParams = builder.Call<AndroidJavaObject>("build");
                    info.native = new AndroidJavaObject("com.vivo.mobilead.video.VivoVideoAd", _androidNative.activity,
                        videoAdParams, info.listener);
                }
            }

            // Every call repoints the single shared listener, so native callbacks reach whichever
            // ad called Get most recently.
            if (info.listener != null)
            {
                info.listener.SetAd(ad);
            }
            return info.native;
        }


        public void SetAndroidNative(VivoAndroidNative androidNative)
        {
            _androidNative = androidNative;
        }

        /// <summary>
        /// Created eagerly when the class is first used. The private constructor makes this the
        /// only instance.
        /// </summary>
        public static readonly VivoAdFetcher instance = new VivoAdFetcher();

        public void OnDestroy()
        {
        }
    }
}
