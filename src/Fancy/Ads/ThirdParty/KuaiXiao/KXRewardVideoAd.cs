/*
 * Loads and shows a KuaiXiao rewarded video. The ad slot is built once on the first load and
 * carries the reward name, an amount of 1, the device's unique identifier as user id and a media
 * extra string. Showing attaches a fresh interaction listener and starts playback on the UI
 * thread. That listener reports Finished or Failed from reward verification, and Skipped on a
 * skip.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXRewardVideoAd : KXBaseAd
    {
        public KXRewardVideoAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Every setting here, including the user id, is fixed once the slot exists,
                // because later loads reuse it.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    builder.Call<AndroidJavaObject>("setCodeId", _adId);
                    builder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    builder.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    builder.Call<AndroidJavaObject>("setRewardName", "复活机会");
                    builder.Call<AndroidJavaObject>("setRewardAmount", 1);
                    // SystemInfo.deviceUniqueIdentifier is what the SDK receives as the reward's
                    // user id.
                    builder.Call<AndroidJavaObject>("setUserID", SystemInfo.deviceUniqueIdentifier);
                    builder.Call<AndroidJavaObject>("setMediaExtra", "media_extra");
                    builder.Call<AndroidJavaObject>("setOrientation", 1);
                    _ttAdSlot = builder.Call<AndroidJavaObject>("build");
                }
                _androidNative.ttAdNative.Call("loadRewardVideoAd", _ttAdSlot, new AdLoadListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Show needs a completed load, because _nativeAdObject is called without a null
                // check.
                _nativeAdObject.Call("setRewardAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showRewardVideoAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        class AdLoadListener : AndroidJavaProxy
        {
            KXRewardVideoAd _rewardVideoAd;

            public AdLoadListener(KXRewardVideoAd rewardVideoAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$RewardVideoAdListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            void onError(int code, String message)
            {
                HandleNativeAdError(_rewardVideoAd, code, message);
            }

            void onRewardVideoAdLoad(AndroidJavaObject ttRewardVideoAd)
            {
                // Loaded is reported as soon as the ad object arrives, while the cache callback is
                // only logged.
                HandleNativeAdLoaded(_rewardVideoAd, ttRewardVideoAd);
            }

            void onRewardVideoCached()
            {
                Debug.Log("onRewardVideoCached... ");
            }
        }

        class UserInteractionListener : AndroidJavaProxy
        {
            KXRewardVideoAd _rewardVideoAd;

            public UserInteractionListener(KXRewardVideoAd rewardVideoAd) : base("com.bytedance.sdk.openadsdk.TTRewardVideoAd$RewardAdInteractionListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            void onAdShow()
            {
            }

            void onAdVideoBarClick()
            {
            }

            /// <summary>
            /// Close, completion and video error send no result; only verification and skip do, so
            /// a video error reports nothing.
            /// </summary>
            void onAdClose()
            {
            }

            void onVideoComplete()
            {
            }

            void onVideoError()
            {
            }

            /// <summary>
            /// A passed reward verification counts as Finished; a failed one grants no reward and
            /// counts as Failed.
            /// </summary>
            void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                // For example, rewardVerify true gives Finished whatever the amount and name, and
                // false gives Failed. The amount and name are not used.
                HandleNativeAdResult(_rewardVideoAd, rewardVerify ? AdResult.Finished : AdResult.Failed);
            }

            void onSkippedVideo()
            {
                HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
            }
        }
    }
}
