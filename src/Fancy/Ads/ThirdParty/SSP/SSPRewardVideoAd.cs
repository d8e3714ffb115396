/*
 * Loads and shows a rewarded video through the Google Mobile Ads rewarded-video API. Loading runs
 * on the Android UI thread: it gets the RewardedVideoAd instance for the activity, attaches a
 * listener proxy, and calls loadAd with the ad id and an AdRequest built with no options. Showing
 * calls show once and drops the reference. The listener reports the load, a load failure with the
 * SDK's error code, the reward as Finished, and a close without a reward as Skipped.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public class SSPRewardVideoAd : SSPBaseAd
    {
        private static bool needResetAudioListener;

        public SSPRewardVideoAd(SSPAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");

            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaClass adsClass = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");

                this._nativeAdObject = adsClass.CallStatic<AndroidJavaObject>(
                    "getRewardedVideoAdInstance",
                    this._androidNative.activity);

                // A new listener is set on every load, so the reward flag starts false for each
                // load.
                this._nativeAdObject.Call("setRewardedVideoAdListener",
                    new RewardedVideoAdListener(this));

                AndroidJavaObject builder = new AndroidJavaObject("com.google.android.gms.ads.AdRequest$Builder");
                AndroidJavaObject admobRequestObj = builder.Call<AndroidJavaObject>("build");

                // The ad id is passed as the ad unit id string.
                this._nativeAdObject.Call("loadAd", this._adId, admobRequestObj);
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show reward video....");
            AndroidJavaRunnable runnable = () =>
            {
                if (this._nativeAdObject != null)
                {
                    this._nativeAdObject.Call("show");
                    // Dropped after show, so another show needs a new load. The listener's later
                    // callbacks never read this field.
                    this._nativeAdObject = null;
                }
                else
                {
                    Debug.LogError("_nativeAdObject  not prepare...");
                }
            };

            this._androidNative.RunOnUIThread(runnable);
        }

        public class RewardedVideoAdListener : AndroidJavaProxy
        {
            private SSPRewardVideoAd _rewardVideoAd;
            /// <summary>
            /// Only onRewarded sets this flag. It keeps a close that follows the reward from adding
            /// Skipped.
            /// </summary>
            private bool _rewarded;

            public RewardedVideoAdListener(SSPRewardVideoAd videoAd) : base(
                "com.google.android.gms.ads.reward.RewardedVideoAdListener")
            {
                _rewardVideoAd = videoAd;
            }


            /// <summary>
            /// Names and parameter types must match the Java listener interface, because the proxy
            /// dispatches calls by name.
            /// </summary>
            void onRewardedVideoAdLoaded()
            {
                Debug.Log("onAdLoad...");

                HandleNativeAdLoaded(this._rewardVideoAd, _rewardVideoAd._nativeAdObject);
            }

            void onRewardedVideoAdOpened()
            {
            }

            void onRewardedVideoStarted()
            {
            }

            void onRewardedVideoAdClosed()
            {
                // If the reward came first, the close adds nothing further.
                if (!_rewarded)
                {
                    HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
                }
            }

            /// <summary>
            /// The reward callback is the only path that reports Finished; closing early reports
            /// Skipped.
            /// </summary>
            void onRewarded(AndroidJavaObject rewardItem)
            {
                Debug.Log("onRewarded...");
                _rewarded = true;
                HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }

            void onRewardedVideoAdLeftApplication()
            {
            }

            void onRewardedVideoAdFailedToLoad(int errorCode)
            {
                // Unlike the other ads here, this one passes on the SDK's own integer error code,
                // with a fixed message.
                HandleNativeAdError(_rewardVideoAd, errorCode, "reward video fail to load...............");
            }

            void onRewardedVideoCompleted()
            {
            }
        }
    }
}
