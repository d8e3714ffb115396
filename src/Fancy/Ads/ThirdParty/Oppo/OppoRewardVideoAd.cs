/*
 * Loads and shows a mob-ad SDK rewarded video. Loading runs on the Android UI thread and builds
 * the native ad with a listener proxy and a fetch timeout. Show plays the video only when the SDK
 * reports it ready. The listener maps callbacks to the shared results: load success to loaded,
 * load or playback errors to errors, the reward to Finished, and a close without a reward to
 * Skipped.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    public class OppoRewardVideoAd : OppoBaseAd
    {
        /// <summary>
        /// Declared as long so the JNI call resolves to a method with a Java long parameter.
        /// </summary>
        public const long RewardVideoTimeout = 3000;

        private AndroidJavaObject _nativeVideAd;
        /// <summary>
        /// Shared by every instance. When set, the reward callback clears it and restores
        /// AudioListener.volume to 1.
        /// </summary>
        private static bool needResetAudioListener;

        public OppoRewardVideoAd(OppoAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");

            AndroidJavaRunnable runnable = () =>
            {
                // Unlike the interstitial and the banner, the listener is passed to the
                // constructor, so it is in place before loadAd.
                this._nativeAdObject = new AndroidJavaObject("com.oppo.mobad.api.ad.RewardVideoAd",
                    this._androidNative.activity, this._adId,
                    new IRewardVideoAdListener(this));

                AndroidJavaObject paramsBuilder =
                    new AndroidJavaObject("com.oppo.mobad.api.params.RewardVideoAdParams$Builder");

                // The returned builder is discarded. build is called later on the same builder.
                paramsBuilder.Call<AndroidJavaObject>("setFetchTimeout", RewardVideoTimeout);

                AndroidJavaObject videoParams = paramsBuilder.Call<AndroidJavaObject>("build");


                this._nativeAdObject.Call("loadAd", videoParams);
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show reward video....");
            AndroidJavaRunnable runnable = () =>
            {
                // isReady is checked on the UI thread. If it is false, or no load has run, nothing
                // is shown and no result is reported.
                if (this._nativeAdObject != null && this._nativeAdObject.Call<bool>("isReady"))
                {
                    this._nativeAdObject.Call("showAd");
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }


        public class IRewardVideoAdListener : AndroidJavaProxy
        {
            private OppoRewardVideoAd _rewardVideoAd;
            /// <summary>
            /// A new listener is made on each load, so this flag starts false for every load and
            /// only onReward sets it.
            /// </summary>
            private bool _rewarded;

            public IRewardVideoAdListener(OppoRewardVideoAd ad) : base(
                "com.oppo.mobad.api.listener.IRewardVideoAdListener")
            {
                _rewardVideoAd = ad;
            }

            public void onAdSuccess()
            {
                Debug.Log("onAdLoad...");

                HandleNativeAdLoaded(this._rewardVideoAd, _rewardVideoAd._nativeAdObject);
            }

            public void onAdFailed(string message)
            {
                Debug.Log("onAdFailed...");

                HandleNativeAdError(_rewardVideoAd, -1, message);
            }

            public void onAdClick(long clickTime)
            {
            }

            public void onVideoPlayStart()
            {
                Debug.Log("onVideoStart...");
            }

            public void onVideoPlayComplete()
            {
                Debug.Log("onVideoCompletion...");
            }

            public void onVideoPlayError(string message)
            {
                Debug.Log("onVideoError...");

                // Playback errors go through the same error handler as load failures, with -1 as
                // the code.
                HandleNativeAdError(_rewardVideoAd, -1, message);
            }

            /// <summary>
            /// Closing before the reward reports Skipped.
            /// </summary>
            public void onVideoPlayClose(long playTime)
            {
                // If onReward has already fired, the close adds no second result, because Finished
                // was reported then.
                if (!_rewarded)
                {
                    HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
                }
            }

            public void onLandingPageOpen()
            {
            }

            public void onLandingPageClose()
            {
            }

            /// <summary>
            /// Only the reward callback grants the reward; closing early reports Skipped.
            /// </summary>
            public void onReward(AndroidJavaObject[] rewardArgs)
            {
                Debug.Log("onVideoCloseAfterComplete...");
                _rewarded = true;

                // AudioListener is a Unity API, so the volume restore is posted to the Unity
                // thread instead of running on the Java callback thread.
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    if (OppoRewardVideoAd.needResetAudioListener)
                    {
                        OppoRewardVideoAd.needResetAudioListener = false;
                        AudioListener.volume = 1.0f;
                    }
                });


                // Finished is reported at once; it does not wait for the posted volume change to
                // run.
                HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }
        }
    }
}
