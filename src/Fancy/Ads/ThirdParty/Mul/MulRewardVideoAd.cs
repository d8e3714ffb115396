
/*
 * Rewarded video through the library. Load asks the library to cache ads and reports loaded at
 * once on the UI thread, with no library callback confirming that an ad is ready. Show passes a
 * fresh RewardAdCallBack to the library on the UI thread each time. That callback reports Finished
 * when the reward callback fires, and Skipped when the video closes without it.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Mul
{
    public class MulRewardVideoAd : MulBaseAd
    {
        private static bool needResetAudioListener;

        public MulRewardVideoAd(MulAndroidNative androidNative, string adId)
            : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            Debug.Log("load reward video....");
            AndroidJavaRunnable r = delegate
            {
                AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
                javaClass.CallStatic("cacheAd");
                HandleNativeAdLoaded(this, null);
            };
            _androidNative.RunOnUIThread(r);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("show reward video....");
            AndroidJavaRunnable r = delegate
            {
                AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
                // A new callback is created for each show, so _rewarded starts false for every
                // play.
                javaClass.CallStatic("showRwAd", _androidNative.activity, new RewardAdCallBack(this));
            };
            _androidNative.RunOnUIThread(r);
        }

        private class RewardAdCallBack : AndroidJavaProxy
        {
            private MulBaseAd _MulAd;
            private bool _rewarded;
            public RewardAdCallBack(MulBaseAd MulAd)
                : base("com.unapp.shelln.coren.RewardAdCallBack")
            {
                _MulAd = MulAd;
            }
            public void onVideoAdClicked()
            {

            }
            /// <summary>
            /// Closing without the reward callback reports Skipped, so the game gets a result for a
            /// video closed early.
            /// </summary>
            public void onVideoAdClosed()
            {
                // Reward then close gives one Finished; close with no reward gives one Skipped.
                if (!_rewarded)
                {
                    HandleNativeAdResult(_MulAd, AdResult.Skipped);
                }
            }
            public void onVideoAdDisplayed()
            {

            }
            public void onVideoAdReward()
            {
                _rewarded = true;
                HandleNativeAdResult(_MulAd, AdResult.Finished);
            }
        }
    }
}
