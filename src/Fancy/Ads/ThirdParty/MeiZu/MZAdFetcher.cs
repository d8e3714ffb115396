/*
 * Shares one native SDK ad object and one Java listener proxy per ad type across every ad
 * instance, through the single static instance. Get builds that pair the first time a type is
 * requested and caches it. Later calls reuse the pair and only rebind the listener to the
 * requesting ad, so SDK callbacks go to whichever ad called Get last. OnDestroy queues a UI-thread
 * pass that destroys each cached native object and then tears down the SDK. It depends on
 * SetAndroidNative having been called first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZAdFetcher
    {
        public static readonly MZAdFetcher instance = new MZAdFetcher();

        private MZAdFetcher() { }

        private MZAndroidNative _androidNative;
        /// <summary>
        /// Entries are added once per type and never removed. A cached native object is therefore
        /// reused even when a later call passes a different activity or adId.
        /// </summary>
        private Dictionary<AdType, MZAdFetcherInfo> _adNativeObjDict = new Dictionary<AdType, MZAdFetcherInfo>();

        public AndroidJavaObject Get(MZBaseAd ad, AdType adType, AndroidJavaObject activity, string adId, AndroidJavaObject containerLayout, long duration)
        {
            MZAdFetcherInfo info = null;
            _adNativeObjDict.TryGetValue(adType, out info);
            if (info == null)
            {
                info = new MZAdFetcherInfo();
                // Only RewardVideo and Interstitial build objects. For Splash or any other type
                // the new info is neither filled nor cached, so null is returned and each such
                // call creates a fresh empty info.
                switch (adType)
                {
                    case AdType.RewardVideo:
                        info.listener = new MZRewardVideoAd.VideoListener();
                        info.native = new AndroidJavaObject("com.shenqi.sqsdk.SQVideo", activity, adId, info.listener);
                        _adNativeObjDict.Add(AdType.RewardVideo, info);
                        break;
                    case AdType.Interstitial:
                        info.listener = new MZInterstitialAd.InterstitialListener();
                        // The adId is passed twice to the interstitial constructor.
                        info.native = new AndroidJavaObject("com.shenqi.sqsdk.SQInterstitial", activity, adId, adId, info.listener);
                        _adNativeObjDict.Add(AdType.Interstitial, info);
                        break;
                    case AdType.Splash:
                        break;
                    default:
                        break;
                }
            }
            // Rebinding happens on every call, including cache hits, so the shared listener's
            // callbacks reach the ad that is loading now.
            IMZAdBinder binder = info.listener as IMZAdBinder;
            if(binder != null)
            {
                binder.BindAd(ad);
            }
            return info.native;
        }

        public void SetAndroidNative(MZAndroidNative androidNative)
        {
            _androidNative = androidNative;
        }

        public void OnDestroy()
        {
            AndroidJavaRunnable r = delegate
            {
                // Each native reference is cleared inside its cached entry, but the entries
                // themselves stay in the dictionary.
                foreach (KeyValuePair<AdType, MZAdFetcherInfo> pair in _adNativeObjDict)
                {
                    if (pair.Value.native != null)
                    {
                        pair.Value.native.Call("onDestory");
                        pair.Value.native = null;
                    }
                }
                // The SDK-wide teardown runs after the loop, so every ad object is destroyed
                // before it.
                new AndroidJavaClass("com.shenqi.sqsdk.SQInit").CallStatic("destory");
            };
            // _androidNative is only set by SetAndroidNative, so that call must come first.
            _androidNative.RunOnUIThread(r);
        }

        /// <summary>
        /// Pairs a native ad object with the listener proxy that was passed to its constructor.
        /// </summary>
        private class MZAdFetcherInfo
        {
            public AndroidJavaObject native;
            public AndroidJavaProxy listener;
        }
    }
}
