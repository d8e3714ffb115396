/*
 * Base for the library's ad classes. It requires a non-null native helper, which subclasses use
 * for UI-thread work, and lets callers read or drop the native ad object.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Mul
{
    public abstract class MulBaseAd : AndroidAd
    {
        protected MulAndroidNative _androidNative;

        public MulBaseAd(MulAndroidNative androidNative, string adId)
            : base(adId)
        {
            if (androidNative == null)
            {
                throw new ArgumentNullException("androidNative");
            }
            _androidNative = androidNative;
        }

        /// <summary>
        /// Drops both references at once and queues nothing. After this, subclass methods that use
        /// _androidNative would hit a null.
        /// </summary>
        public void Clear()
        {
            _nativeAdObject = null;
            _androidNative = null;
        }

        public AndroidJavaObject GetNativeAdObject()
        {
            return _nativeAdObject;
        }
    }
}
