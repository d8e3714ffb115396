#if UNITY_ANDROID

using System;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public abstract class FourThreeNineNineBaseAd : AndroidAd
    {
        protected FourThreeNineNineAndroidNative _androidNative;

        public FourThreeNineNineBaseAd(FourThreeNineNineAndroidNative androidNative, string adId) : base(adId)
        {
            if (androidNative == null)
            {
                throw new ArgumentNullException("androidNative");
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
#endif
