using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    /// <summary>
    /// Base for SQ ads. Subclasses set _nativeDestroyFunction when the native object needs an
    /// explicit destroy call.
    /// </summary>
    public abstract class MZBaseAd : AndroidAd
    {
        protected MZAndroidNative _androidNative;
        protected string _nativeDestroyFunction;

        public MZBaseAd(MZAndroidNative androidNative, string adId) : base(adId)
        {
            if (androidNative == null) {
                throw new ArgumentNullException("androidNative");
            }
            _androidNative = androidNative;
        }

        /// <summary>
        /// Cleanup happens later on the UI thread, after the load or show work already queued
        /// there. With a destroy function set, the native object is destroyed first.
        /// </summary>
        public void Destroy()
        {
            if (!string.IsNullOrEmpty(_nativeDestroyFunction))
            {
                AndroidJavaRunnable r = delegate
                {
                    if (_nativeAdObject != null)
                    {
                        _nativeAdObject.Call(_nativeDestroyFunction);
                    }
                    OnDestroy();
                };
                _androidNative.RunOnUIThread(r);
            }
            else
            {
                AndroidJavaRunnable r = OnDestroy;
                _androidNative.RunOnUIThread(r);
            }
        }

        /// <summary>
        /// Clears the references, so any later load or show on this ad throws.
        /// </summary>
        private void OnDestroy()
        {
            _androidNative = null;
            _nativeAdObject = null;
        }
    }
}
