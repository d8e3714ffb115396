/*
 * Common base for the ad classes, giving each one the native bridge it builds its native objects
 * from.
 */
using System;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public abstract class VivoBaseAd : AndroidAd
    {
        protected VivoAndroidNative _androidNative;
        public VivoBaseAd(VivoAndroidNative androidNative, string adId) : base(adId)
        {
            if (androidNative == null) throw new ArgumentNullException(nameof(androidNative));
            _androidNative = androidNative;
        }

        /// <summary>
        /// After Clear, any load or show that reads _androidNative throws, so it must only be used
        /// on an ad that won't be loaded again.
        /// </summary>
        public void Clear()
        {
            _nativeAdObject = null;
            _androidNative = null;
        }
    }
}
