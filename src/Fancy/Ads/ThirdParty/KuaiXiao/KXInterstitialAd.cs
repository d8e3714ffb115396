/*
 * Loads and shows a KuaiXiao interstitial. The ad slot asks for 600 by 600 images and is built
 * once, then reused for each loadInteractionAd request made on the UI thread. The load listener
 * reports errors or the loaded SDK object. The interaction listener reports Finished when the ad
 * is dismissed, and clicks and shows send nothing.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXInterstitialAd : KXBaseAd
    {
        public KXInterstitialAd(KXAndroidNative androidNative, string adId) : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // Only the first load builds the slot, and later loads reuse it with the same code
                // id.
                if (_ttAdSlot == null)
                {
                    AndroidJavaObject builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.AdSlot$Builder");
                    builder.Call<AndroidJavaObject>("setCodeId", _adId);
                    builder.Call<AndroidJavaObject>("setSupportDeepLink", true);
                    builder.Call<AndroidJavaObject>("setImageAcceptedSize", 600, 600);
                    _ttAdSlot = builder.Call<AndroidJavaObject>("build");
                }
                _androidNative.ttAdNative.Call("loadInteractionAd", _ttAdSlot, new AdLoadListener(this));
            });
            _androidNative.RunOnUIThread(runnable);
        }

        /// <summary>
        /// The interaction listener is attached first, so dismissing the ad reports Finished.
        /// </summary>
        protected override void ShowNativeAd()
        {
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                // _nativeAdObject is used without a null check, so Show must follow a successful
                // load.
                _nativeAdObject.Call("setAdInteractionListener", new UserInteractionListener(this));
                _nativeAdObject.Call("showInteractionAd", _androidNative.activity);
            });
            _androidNative.RunOnUIThread(runnable);
        }

        class AdLoadListener : AndroidJavaProxy
        {
            KXInterstitialAd _interactionAd;

            public AdLoadListener(KXInterstitialAd interactionAd) : base("com.bytedance.sdk.openadsdk.TTAdNative$InteractionAdListener")
            {
                _interactionAd = interactionAd;
            }

            /// <summary>
            /// Load failures pass the SDK's code and message straight to HandleNativeAdError.
            /// </summary>
            void onError(int code, String message)
            {
                HandleNativeAdError(_interactionAd, code, message);
            }

            void onInteractionAdLoad(AndroidJavaObject ttInteractionAd)
            {
                // Hands the SDK ad object to the shared loaded handler.
                HandleNativeAdLoaded(_interactionAd, ttInteractionAd);
            }
        }

        class UserInteractionListener : AndroidJavaProxy
        {
            KXInterstitialAd _interactionAd;

            public UserInteractionListener(KXInterstitialAd interactionAd) : base("com.bytedance.sdk.openadsdk.TTInteractionAd$AdInteractionListener")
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
            /// Dismissal is the only result this ad reports, and it always counts as Finished.
            /// </summary>
            void onAdDismiss()
            {
                HandleNativeAdResult(_interactionAd, AdResult.Finished);
            }
        }
    }
}
