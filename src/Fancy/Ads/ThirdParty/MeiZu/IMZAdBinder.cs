/*
 * Interface with one method that takes an MZBaseAd to bind.
 */
namespace Fancy.Ads.ThirdParty.MeiZu
{
    public interface IMZAdBinder
    {
        void BindAd(MZBaseAd ad);
    }
}
