/*
 * IAdsProvider with no native backend. Init reports success immediately, every type counts as
 * supported, and each request returns a new RandomResultAd. Because FindCachedAd always returns
 * null and nothing is ever cached, AdsCenter requests a new ad on every preload and show.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    public class AdsProviderNull : IAdsProvider
    {
        #region PublicMethods

        public void Init(InitCompleteHandler onComplete)
        {
            Debug.Log("[Ads] 初始化广告平台。");
            if (onComplete != null)
            {
                onComplete(true);
            }
        }

        public void OnDestroy()
        {
        }

        public bool IsAvailable()
        {
            return true;
        }

        public bool IsAdTypeSupported(AdType adType)
        {
            return true;
        }

        public AbstractAd ReqeustNewAd(AdType adType, bool cached)
        {
            var ad = new RandomResultAd(adType);
            Debug.LogFormat("[Ads] 请求广告：{0}", adType);
            return ad;
        }

        public AbstractAd FindCachedAd(AdType adType)
        {
            return null;
        }

        public void ClearCachedAd(AdType adType)
        {
            Debug.Log("[Ads] 清空广告：" + adType + "。");
        }

        #endregion
    }
}
