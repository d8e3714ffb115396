/*
 * Loads and shows a GDT rewarded video. Each load builds a new SDK RewardVideoAD on the UI thread
 * with a fresh listener, so the listener's reward flag starts false for every load. The listener
 * reports loaded, error and the final result: a reward reports Finished, and a close with no
 * earlier reward reports Skipped.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public class GDTRewardVideoAd : GDTBaseAd
    {
        private AndroidJavaObject _nativeVideAd;
        private static bool needResetAudioListener = false;
        public GDTRewardVideoAd(GDTAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Replacing _nativeAdObject here means a show after a reload plays the newest ad.
                _nativeAdObject = new AndroidJavaObject("com.qq.e.ads.rewardvideo.RewardVideoAD", _androidNative.activity, _androidNative.appId, _adId, new RewardVideoADListener(this));
                _nativeAdObject.Call("loadAD");
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show reward video....");

            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // A show posted before any load has built the SDK object is ignored.
                if (_nativeAdObject == null)
                {
                    return;
                }
                _nativeAdObject.Call("showAD");
            });
            _androidNative.RunOnUIThread(runnable);
        }

        public class RewardVideoADListener : AndroidJavaProxy
        {
            GDTRewardVideoAd _rewardVideoAd;
            /// <summary>
            /// Set by onReward and read by onADClose, so one viewing gives one result: a reward
            /// followed by a close reports only Finished, and a close alone reports Skipped.
            /// </summary>
            bool _rewarded;

            public RewardVideoADListener(GDTRewardVideoAd rewardVideoAd) : base("com.qq.e.ads.rewardvideo.RewardVideoADListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            void onADLoad()
            {
                // The local ticks and the SDK's expiry timestamp are only logged, never compared.
                var localTicks = System.DateTime.Now.Ticks;
                long expireTimestamp = _rewardVideoAd._nativeAdObject.Call<long>("getExpireTimestamp");
                Debug.Log("onADLoad..."+ localTicks+", "+ expireTimestamp);
                AndroidAd.HandleNativeAdLoaded(_rewardVideoAd, _rewardVideoAd._nativeAdObject);
            }

            /// <summary>
            /// The cache, show, exposure, click and video-complete callbacks are ignored, so
            /// finishing the video alone does not count as a reward.
            /// </summary>
            void onVideoCached()
            {
            }

            void onADShow()
            {

            }

            void onADExpose()
            {

            }

            /// <summary>
            /// Only onReward reports Finished. Closing without a reward reports Skipped.
            /// </summary>
            void onReward()
            {
                Debug.Log("onReward...");
                _rewarded = true;
                HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }

            void onADClick()
            {
            }

            void onVideoComplete()
            {

            }

            void onADClose()
            {
                if (!_rewarded)
                {
                    HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
                }
            }

            /// <summary>
            /// Unpacks the SDK error into a code and a message for HandleNativeAdError.
            /// </summary>
            void onError(AndroidJavaObject adError)
            {
                Debug.Log("onError...");
                int errorCode = adError.Call<int>("getErrorCode");
                string errorMsg = adError.Call<string>("getErrorMsg");
                HandleNativeAdError(_rewardVideoAd, errorCode, errorMsg);
            }
        }
    }
}
