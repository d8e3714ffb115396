/*
 * Common base for GDT ads: the constructor requires a GDTAndroidNative bridge and rejects null
 * with ArgumentNullException, and Clear drops both the bridge and the native ad object.
 */
using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public abstract class GDTBaseAd : AndroidAd
    {
        protected GDTAndroidNative _androidNative;

        public GDTBaseAd(GDTAndroidNative androidNative, string adId) : base(adId)
        {
            if (androidNative == null)
            {
                throw new System.ArgumentNullException("androidNative");
            }

            _androidNative = androidNative;
        }

        public void Clear()
        {
            _nativeAdObject = null;
            _androidNative = null;
        }
    }

}
