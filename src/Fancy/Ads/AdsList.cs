/*
 * Fixed-size cache that holds at most one ad per AdType, indexed by the enum's integer value. It
 * works only while AdType values run from 0 to count-1, and SetAd simply overwrites the slot.
 */
namespace Fancy.Ads
{
    public class AdsList<T> where T:AbstractAd
    {
        #region PublicFields

        public T[] ads => _allAds;

        #endregion

        #region PrivateFields

        private T[] _allAds;

        #endregion

        #region PublicMethod

        public AdsList()
        {
            _allAds = new T[System.Enum.GetNames(typeof(AdType)).Length];
        }

        public T GetAd(AdType adType)
        {
            return _allAds[(int) adType];
        }

        public void SetAd(T ad, AdType adType)
        {
            _allAds[(int) adType] = ad;
        }

        #endregion

    }
}
