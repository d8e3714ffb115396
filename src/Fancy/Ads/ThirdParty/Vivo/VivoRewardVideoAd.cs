/*
 * Reward video ad that loads through the shared native video object from the fetcher and plays the
 * object the ad holds as its loaded native object. Show mutes the game when the volume is exactly
 * 1 and records that in a static flag. Each close or playback error then restores the volume on
 * the Unity thread. Listener callbacks turn native events into loaded, error, Skipped and Finished
 * results for the ad the listener currently points at.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoRewardVideoAd : VivoBaseAd
    {
        /// <summary>
        /// One instance is shared by every reward video ad through the fetcher, and SetAd decides
        /// which ad receives the callbacks.
        /// </summary>
        public class VideoAdListener : AndroidJavaProxy
        {
            private VivoRewardVideoAd _rewardVideoAd;

            public VideoAdListener() : base("com.vivo.ad.video.VideoAdListener")
            {
            }

            public void SetAd(VivoBaseAd ad)
            {
                // The cast throws an InvalidCastException for any other ad type, so only reward
                // video ads may be passed here.
                _rewardVideoAd = (VivoRewardVideoAd) ad;
            }

            public void onAdLoad(AndroidJavaObject videoADResponse)
            {
                Debug.Log("onAdLoad...");
                // The native response is handed on as the loaded object.
                HandleNativeAdLoaded(_rewardVideoAd, videoADResponse);
            }

            public void onAdFailed(string message)
            {
                Debug.Log("onAdFailed...");
                // Local error codes passed on: -1 for load failure and playback error, -2 for
                // network error, -3 for request limit and -4 for frequency.
                HandleNativeAdError(_rewardVideoAd, -1, message);
            }

            public void onVideoStart()
            {
                Debug.Log("onVideoStart...");
            }

            public void onVideoCompletion()
            {
                Debug.Log("onVideoCompletion...");
            }

            /// <summary>
            /// Closing before completion reports Skipped and restores the game audio.
            /// </summary>
            public void onVideoClose(int position)
            {
                RestoreAudio();
                HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
            }

            public void onVideoCloseAfterComplete()
            {
                Debug.Log("onVideoCloseAfterComplete...");
                RestoreAudio();
                HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }

            public void onVideoError(string message)
            {
                Debug.Log("onVideoError...");
                // Playback failed after show muted the game, so the audio comes back here too.
                RestoreAudio();
                HandleNativeAdError(_rewardVideoAd, -1, message);
            }

            /// <summary>
            /// Unmutes the game after a video. AudioListener may only be touched on the Unity
            /// thread, while the callbacks come from Java.
            /// </summary>
            static void RestoreAudio()
            {
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    if (needResetAudioListener)
                    {
                        needResetAudioListener = false;
                        AudioListener.volume = 1;
                    }
                });
            }

            public void onFrequency()
            {
                Debug.LogError("onFrequency....");
                HandleNativeAdError(_rewardVideoAd, -4, "onFrequency");
            }

            public void onNetError(string message)
            {
                Debug.Log("onNetError...");
                HandleNativeAdError(_rewardVideoAd, -2, message);
            }

            public void onRequestLimit()
            {
                Debug.LogError("onRequestLimit....");
                HandleNativeAdError(_rewardVideoAd, -3, "onRequestLimit");
            }
        }

        /// <summary>
        /// Holds the fetcher's shared native video object after a load. Show plays _nativeAdObject
        /// instead.
        /// </summary>
        private AndroidJavaObject _nativeVideAd;

        /// <summary>
        /// Static, because RestoreAudio runs without an ad instance. It is true only between a show
        /// that muted the game and the next close or video error.
        /// </summary>
        private static bool needResetAudioListener;

        public VivoRewardVideoAd(VivoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // The fetcher returns the same native object for every reward ad and repoints its
                // listener at this ad before loadAd is called.
                _nativeVideAd = VivoAdFetcher.instance.Get(this, AdType.RewardVideo, _androidNative.activity, _adId,
                    null, -1);
                _nativeVideAd.Call("loadAd");
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            // Only a volume of exactly 1 is muted and flagged. At 0.5, for example, nothing
            // changes and nothing is restored later.
            if (AudioListener.volume == 1)
            {
                needResetAudioListener = true;
                AudioListener.volume = 0;
            }
            Debug.Log("show reward video....");
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                if (_nativeAdObject != null)
                {
                    // The video URL is read only to log it.
                    var videoUrl = _nativeAdObject.Call<string>("getVideoUrl");
                    Debug.Log("video url: " + videoUrl);
                    _nativeAdObject.Call("playVideoAD", _androidNative.activity);
                    // The reference is cleared after playing, so a second show without a new load
                    // only logs an error. The mute from that call still stands until a close or
                    // error callback.
                    _nativeAdObject = null;
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            });
            _androidNative.RunOnUIThread(runnable);
        }
    }
}
