/*
 * Loads and plays a rewarded video through the native object that MZAdFetcher shares for the
 * RewardVideo type, running every SDK call on the UI thread. Show plays only if the SDK reports a
 * ready video. VideoListener turns SDK callbacks into base class events: ready means loaded, a
 * load failure is error -1 and a play failure is error -2. Completion reports Finished, and a
 * close before completion reports Skipped.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZRewardVideoAd : MZBaseAd
    {
        public MZRewardVideoAd(MZAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // Get binds the shared listener to this ad and resets its completion flag before
                // loading starts.
                _nativeAdObject = MZAdFetcher.instance.Get(this, AdType.RewardVideo, _androidNative.activity, _adId, null, -1);

                _nativeAdObject.Call("fetcgedVideo");
            };
            _androidNative.RunOnUIThread(r);
        }

        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {
                // Checked on the UI thread right before playing. If no video is ready, the show
                // request is dropped without a result.
                if (_nativeAdObject.Call<bool>("isVideoReady"))
                {
                    _nativeAdObject.Call("playVideoAd", _androidNative.activity);
                }
            };
            _androidNative.RunOnUIThread(r);
        }

        public class VideoListener : AndroidJavaProxy, IMZAdBinder
        {
            private MZRewardVideoAd _rewardVideoAd;
            /// <summary>
            /// Set true once playback completes, and reset by BindAd.
            /// </summary>
            private bool _completed;

            public VideoListener() : base("com.shenqi.sdk.listener.VideoListener") { }

            public void BindAd(MZBaseAd ad)
            {
                _rewardVideoAd = (MZRewardVideoAd)ad;
                // The listener is shared across loads, so this reset keeps a completion from an
                // earlier video from hiding the Skipped result of the next one.
                _completed = false;
            }

            void onVideoAdReady()
            {
                Debug.Log("onVideoAdReady...");
                HandleNativeAdLoaded(_rewardVideoAd, _rewardVideoAd._nativeAdObject);
            }

            void onVideoAdFailed(string message)
            {
                Debug.Log("onVideoAdFailed...");
                HandleNativeAdError(_rewardVideoAd, -1, message);
            }

            void onVideoAdPlayFailed(string message)
            {
                Debug.Log("onVideoAdPlayFailed...");
                // -2 keeps play failures apart from load failures, which use -1.
                HandleNativeAdError(_rewardVideoAd, -2, message);
            }

            /// <summary>
            /// Finished is reported only when playback completes. A close before that reports
            /// Skipped.
            /// </summary>
            void onVideoAdPlayComplete()
            {
                Debug.Log("onVideoAdPlayComplete...");
                _completed = true;
                HandleNativeAdResult(_rewardVideoAd, AdResult.Finished);
            }

            /// <summary>
            /// Each play gives one result. Complete then close reports only Finished; close with no
            /// completion reports Skipped.
            /// </summary>
            void onVideoAdClose()
            {
                if (!_completed)
                {
                    HandleNativeAdResult(_rewardVideoAd, AdResult.Skipped);
                }
            }
        }
    }
}
