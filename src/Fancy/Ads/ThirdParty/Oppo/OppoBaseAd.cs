/*
 * Common base for the mob-ad SDK ad types. It requires the shared OppoAndroidNative, through which
 * every subclass queues its native calls. Clear drops both the native ad and that reference.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    public abstract class OppoBaseAd : AndroidAd
    {
        protected OppoAndroidNative _androidNative;

        public OppoBaseAd(OppoAndroidNative androidNative, string adId) : base(adId)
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
    }
}
