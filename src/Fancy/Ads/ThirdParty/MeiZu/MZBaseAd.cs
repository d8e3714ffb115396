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
        /// With a destroy function set, cleanup happens later on the UI thread. Without one,
        /// references are cleared at once on the caller's thread.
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
                OnDestroy();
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
