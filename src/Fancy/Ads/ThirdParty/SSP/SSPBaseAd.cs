/*
 * Common base for the mediation SDK ad types. It requires the shared SSPAndroidNative for
 * UI-thread calls. It also exposes the native ad object and the completion handler, so listener
 * proxies that take any SSPBaseAd can reach them. Clear drops the native ad and the
 * SSPAndroidNative reference.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public abstract class SSPBaseAd : AndroidAd
    {
        protected SSPAndroidNative _androidNative;

        public SSPBaseAd(SSPAndroidNative androidNative, string adId) : base(adId)
        {
            if (androidNative == null)
            {
                throw new ArgumentNullException("androidNative");
            }

            this._androidNative = androidNative;
        }

        public void Clear()
        {
            this._nativeAdObject = null;
            this._androidNative = null;
        }

        /// <summary>
        /// Returns the object current at call time. That is null after Clear and after an
        /// interstitial or rewarded show.
        /// </summary>
        public AndroidJavaObject GetNativeAdObject()
        {
            return _nativeAdObject;
        }

        public AdCompleteHandler GetOnComplete()
        {
            return _onComplete;
        }
    }
}
