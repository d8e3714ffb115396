/*
 * Locates service configuration assets under Resources by joining a fixed folder name with a
 * deploy setting from DeployResult.
 */
using UnityEngine;
using Fancy.Ads;
using Fancy.ThirdParty;

namespace Fancy {
    public static class ServiceInfoProvider {
        public static string AdsDirectory {
            get {
                return "AdsService";
            }
        }

        public static AdsServiceInfo LoadAdsServiceInfo() {
            // With the ads setting Mul the path is AdsService/Mul. Resources.Load returns null
            // when no such asset exists.
            return Resources.Load<AdsServiceInfo>(string.Format("{0}/{1}", AdsDirectory, DeployResult.AdsServiceInfo));
        }
		
        public static string AnalyticsDirectory {
            get {
                return "AnalyticsService";
            }
        }
		
        public static AnalyticsServiceInfo LoadAnalyticsServiceInfo() {
            return Resources.Load<AnalyticsServiceInfo>(string.Format("{0}/{1}", AnalyticsDirectory, DeployResult.AnalyticsServiceInfo));
        }

        /// <summary>
        /// Comes straight from DeployResult, with no asset lookup.
        /// </summary>
        public static string AnalyticsChannel {
            get {
                return DeployResult.ChannelName;
            }
        }
    }
}
