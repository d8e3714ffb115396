/*
 * ScriptableObject asset, creatable from the editor, that holds the app IDs and the ad unit ID for
 * each ad type; providers read these when they create ads.
 */
using UnityEngine;

namespace Fancy.Ads
{
    [CreateAssetMenu]
    public class AdsServiceInfo : ScriptableObject
    {
        #region PublicFields

        public string vendor;

        [Header("App")]
        public string androidAppId;

        public string iosAppId;

        [Header("Ads")]
        public string bannerId;

        public string rewardVideoId;
        public string splashAdsId;
        public string fullScreenVideoId;
        public string interactionAdsId;

        /// <summary>
        /// Returns the Android ID on every platform; iosAppId is not read here.
        /// </summary>
        public string GetAppId()
        {
            return androidAppId;
        }

        #endregion

        #region static

        public static string ResourcesDirectory => "AdsService";

        #endregion
    }
}
