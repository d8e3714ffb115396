/*
 * Shows the library's banner at the bottom of the screen inside an overlay this class adds to the
 * activity's content view. Load runs on the UI thread: it builds the container, asks the library
 * to show its banner in the frame, and reports the ad as loaded without waiting for any library
 * callback. Show and hide switch the overlay between Visible and Gone on the UI thread. Each load
 * builds a fresh container and replaces both layout references.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Mul
{
    public class MulBannerAd : MulBaseAd
    {
        private AndroidJavaObject _relativeLayout;
        private AndroidJavaObject _frameLayout;

        public MulBannerAd(MulAndroidNative androidNative, string adId)
            : base(androidNative, adId)
        {
        }

        protected override void LoadNativeAd()
        {
            AndroidJavaRunnable r = delegate
            {

                // The container must exist first, because showBannerAd receives _frameLayout.
                CreateViewContainer();

                AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
                javaClass.CallStatic("showBannerAd", _frameLayout);
                Debug.Log("banner init ....");
                // Reported loaded right after the call, with a null native object, since the
                // library hands back no banner object to keep.
                HandleNativeAdLoaded(this, null);
            };
            _androidNative.RunOnUIThread(r);
        }

        /// <summary>
        /// Builds a full-screen RelativeLayout holding a FrameLayout that is full width, wraps its
        /// height and is aligned to the parent's bottom, so the banner sits at the bottom of the screen.
        /// </summary>
        private void CreateViewContainer()
        {
            AndroidJavaObject activity = _androidNative.activity;
            AndroidJavaObject resouceJavaObject = activity.Call<AndroidJavaObject>("getResources");
            // Resolves the id of Android's "content" root view, so the overlay is added over the
            // game's view.
            int resouceId = resouceJavaObject.Call<int>("getIdentifier", "content", "id", "android");
            AndroidJavaObject contentView = activity.Call<AndroidJavaObject>("findViewById", resouceId);
            _relativeLayout = new AndroidJavaObject("android.widget.RelativeLayout", activity);
            var relativeParam = new AndroidJavaObject("android.widget.FrameLayout$LayoutParams", MATCH_PARENT, MATCH_PARENT);
            contentView.Call("addView", _relativeLayout, relativeParam);

            _frameLayout = new AndroidJavaObject("android.widget.FrameLayout", activity);
            var frameParam = new AndroidJavaObject("android.widget.RelativeLayout$LayoutParams", MATCH_PARENT, WRAP_CONTENT);
            frameParam.Call("addRule", AndroidConstants.ALIGN_PARENT_BOTTOM);
            _relativeLayout.Call("addView", _frameLayout, frameParam);
        }


        protected override void ShowNativeAd()
        {
            Debug.Log("show banner ....");
            AndroidJavaRunnable r = delegate
            {
                // Checked inside the runnable, so a show queued after a load sees the overlay that
                // load built.
                if (_relativeLayout != null)
                {
                    _relativeLayout.Call("setVisibility", View.Visible);
                }
            };
            _androidNative.RunOnUIThread(r);
        }

        protected override void HideNativeAd()
        {
            Debug.Log("hide banner....");
            // These checks run on the calling thread, so a hide requested before the queued load
            // has run only logs.
            if (_relativeLayout == null) Debug.Log("relative layout == null");
            if (_relativeLayout != null)
            {
                AndroidJavaRunnable r = delegate
                {
                    _relativeLayout.Call("setVisibility", View.Gone);
                };
                _androidNative.RunOnUIThread(r);
            }
        }
    }
}
