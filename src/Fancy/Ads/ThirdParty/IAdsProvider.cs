/*
 * Contract for an ad channel: it is initialised with a completion callback, reports its
 * availability and the ad types it supports, and requests, finds or clears ads per type, with
 * optional caching.
 */
namespace Fancy.Ads.ThirdParty
{
    public interface IAdsProvider
    {
        void Init(InitCompleteHandler onComplete);

        void OnDestroy();

        bool IsAvailable();

        /// <summary>
        /// 返回渠道是否支持某种广告类型
        /// </summary>
        /// <param name="adType"></param>
        /// <returns></returns>
        bool IsAdTypeSupported(AdType adType);

        AbstractAd ReqeustNewAd(AdType adType, bool cached);

        AbstractAd FindCachedAd(AdType adType);

        void ClearCachedAd(AdType adType);
    }
}
