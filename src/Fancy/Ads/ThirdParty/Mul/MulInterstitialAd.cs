/*
 * Interstitial whose loading is left to the library's preload at init, so LoadNativeAd only
 * reports loaded on the UI thread. Show calls the library from the calling thread with an
 * IntAdCallBack proxy. Of that proxy's callbacks, only close raises a result, Finished.
 * IsCatchIntAd lets callers ask the library whether an interstitial is cached.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Mul
{
    public class MulInterstitialAd : MulBaseAd
    {
        private AndroidJavaObject sqInterstitial;
        public MulInterstitialAd(MulAndroidNative androidNative, string adId)
            : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
           //预加载在 init中处理
            AndroidJavaRunnable r = delegate
            {
                // Reported loaded with a null native object, without checking whether the library
                // has an ad cached.
                HandleNativeAdLoaded(this, null);
            };

            _androidNative.RunOnUIThread(r);
        }

        protected override void ShowNativeAd()
        {
            Debug.Log("Show interstitial,,,,,,,,,,,");
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
            // Not queued through RunOnUIThread, so this runs on whatever thread calls
            // ShowNativeAd.
            javaClass.CallStatic("showIntAd",_androidNative.activity, new IntAdCallBack(this));
        }

        public static bool IsCatchIntAd() {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
            return javaClass.CallStatic<bool>("isCatchIntAd");
        }

       /// <summary>
       /// Proxy for the library's interstitial callback interface. Click and display raise nothing.
       /// </summary>
       private class IntAdCallBack : AndroidJavaProxy
       {
         private MulBaseAd _MulAd;
         public IntAdCallBack(MulBaseAd MulAd)
       : base("com.unapp.shelln.coren.IntAdCallBack")
            {
              _MulAd = MulAd;
            }
              public void onClicked()
            {

             }
            public void onClosed()
            {
                HandleNativeAdResult(_MulAd, AdResult.Finished);
            }
            public void onDisplayed(){
            
            }
        }
    }
}
