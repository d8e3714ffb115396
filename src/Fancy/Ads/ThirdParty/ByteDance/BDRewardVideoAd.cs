/*
 * Loads and shows a ByteDance rewarded video. The slot built on the first load carries the reward
 * name and amount, the device's unique identifier as the user id, a media-extra string and an
 * orientation, and it is reused for later requests. The load listener forwards success or error to
 * AndroidAd. Showing registers a fresh interaction listener before displaying the video on the UI
 * thread. Only the reward-verify and skip callbacks report results; completion, close and video
 * errors report nothing.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    /// <summary>
    /// Rewarded video ad. A verified reward reports Finished and skipping reports Skipped.
    /// </summary>
    public class BDRewardVideoAd : BDBaseAd
    {
        public BDRewardVideoAd(BDAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // The reward settings are fixed when the slot is first built, and later loads
                // reuse them unchanged.
                if (_ttAdSlot == null)
                {
                    // 创建广告位
                    var adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", 1080, 1920);
                    adSlotBuilder.Call<AndroidJavaObject>("setRewardName", "复活机会"); // 奖励的名称
                    adSlotBuilder.Call<AndroidJavaObject>("setRewardAmount", 1); // 奖励的数量
                    // The same device always sends the same user id, because it comes from
                    // SystemInfo.deviceUniqueIdentifier.
                    adSlotBuilder.Call<AndroidJavaObject>("setUserID", SystemInfo.deviceUniqueIdentifier); // 用户id
                    adSlotBuilder.Call<AndroidJavaObject>("setMediaExtra", "media_extra"); // 附加参数
                    adSlotBuilder.Call<AndroidJavaObject>("setOrientation", 1); // 期望视频的播放方向
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }
                 
                // 请求广告
                _androidNative.ttAdNative.Call("loadRewardVideoAd", _ttAdSlot, new AdLoadListener(this));
            });

            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // This needs a completed load, because _nativeAdObject is read when the posted
                // runnable runs. The listener is set before the show call so that this showing's
                // callbacks reach it.
                _nativeAdObject.Call("setRewardAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showRewardVideoAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        private class AdLoadListener : AndroidJavaProxy
        {
            private BDRewardVideoAd _rewardVideoAd;

            public AdLoadListener(BDRewardVideoAd rewardVideoAd) :
                base("com.bytedance.sdk.openadsdk.TTAdNative$RewardVideoAdListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            private void onError(int code, string message)
            {
                AndroidAd.HandleNativeAdError(_rewardVideoAd, code, message);
            }

            private void onRewardVideoAdLoad(AndroidJavaObject ttRewardVideoAd)
            {
                AndroidAd.HandleNativeAdLoaded(_rewardVideoAd, ttRewardVideoAd);
            }

            private void onRewardVideoCached()
            {
                Debug.Log("onRewardVideoCached... ");
            }
        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            private BDRewardVideoAd _rewardVideoAd;

            public UserInteractionListener(BDRewardVideoAd rewardVideoAd) : base(
                "com.bytedance.sdk.openadsdk.TTRewardVideoAd$RewardAdInteractionListener")
            {
                _rewardVideoAd = rewardVideoAd;
            }

            void onAdShow()
            {
            }

            void onAdVideoBarClick()
            {
            }

            void onAdClose()
            {
            }

            /// <summary>
            /// A completed video reports nothing here; the result comes from onRewardVerify.
            /// </summary>
            void onVideoComplete()
            {
            }

            /// <summary>
            /// A playback error sends no result to AndroidAd.
            /// </summary>
            void onVideoError()
            {
            }

            /// <summary>
            /// The callback's rewardAmount and rewardName are not checked; only the verify flag
            /// decides the result.
            /// </summary>
            void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
            {
                // A failed verification grants no reward, so it is reported as Failed.
                AndroidAd.HandleNativeAdResult(_rewardVideoAd, rewardVerify ? AdResult.Finished : AdResult.Failed);
            }

            void onSkippedVideo()
            {
                AndroidAd.HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
            }
        }
    }
}
