/*
 * Loads and shows a ByteDance interaction ad with a 600x600 accepted image size. Loading builds
 * the slot once and requests the ad on the UI thread, and the load listener forwards the loaded ad
 * or the error code and message to AndroidAd. Showing attaches a fresh interaction listener and
 * displays the ad over the stored activity, also on the UI thread. Only dismissal produces a
 * result, which is always Finished; clicks and impressions are ignored.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    public class BDInterstitialAd : BDBaseAd
    {
        public BDInterstitialAd(BDAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            var runnable = new AndroidJavaRunnable(() =>
            {
                // The slot is kept after the first load, so a change to the accepted size here
                // reaches only a new instance.
                if (_ttAdSlot == null)
                {
                    // 创建广告位
                    var adSlotBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    adSlotBuilder.Call<AndroidJavaObject>("setCodeId", _adId);
                    adSlotBuilder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    adSlotBuilder.Call<AndroidJavaObject>("setImageAcceptedSize", 600, 600);
                    _ttAdSlot = adSlotBuilder.Call<AndroidJavaObject>("build");
                }

                // 请求广告
                _androidNative.ttAdNative.Call("loadInteractionAd", _ttAdSlot, new AdLoadListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        protected override void ShowNativeAd()
        {
            // The interaction listener is registered first, so dismissing the ad reports Finished.
            var runnable = new AndroidJavaRunnable(() =>
            {
                // This needs a completed load, because _nativeAdObject is read only when the
                // runnable runs on the UI thread.
                _nativeAdObject.Call("setAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showInteractionAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }
        
        private class AdLoadListener : AndroidJavaProxy
        {
            private BDInterstitialAd _interactionAd;

            public AdLoadListener(BDInterstitialAd interactionAd) :
                base("com.bytedance.sdk.openadsdk.TTAdNative$InteractionAdListener")
            {
                _interactionAd = interactionAd;
            }
            
            /// <summary>
            /// Load failures pass the SDK's code and message through unchanged.
            /// </summary>
            private void onError(int code, string message)
            {
                AndroidAd.HandleNativeAdError(_interactionAd, code, message);
            }
            
            private void onInteractionAdLoad(AndroidJavaObject ttInteractionAd)
            {
                AndroidAd.HandleNativeAdLoaded(_interactionAd, ttInteractionAd);
            }
        }

        private class UserInteractionListener : AndroidJavaProxy
        {
            private BDInterstitialAd _interactionAd;

            public UserInteractionListener(BDInterstitialAd interactionAd) :
                base("com.bytedance.sdk.openadsdk.TTInteractionAd$AdInteractionListener")
            {
                _interactionAd = interactionAd;
            }
            
            void onAdClicked()
            {
                
            }

            void onAdShow()
            {
                
            }
            
            /// <summary>
            /// Dismissal is the only result this ad type reports; no skip or failure is reported
            /// after showing.
            /// </summary>
            void onAdDismiss()
            {
                AndroidAd.HandleNativeAdResult(_interactionAd, AdResult.Finished);
            }
        }
    }
}
