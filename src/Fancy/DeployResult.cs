/*
 * Exposes the deploy settings through properties that return the DeployGeneratedAndroid constants
 * on every platform; DeployGeneratediOS is not read here.
 */
namespace Fancy {
    public static class DeployResult {
        public static string AdsServiceInfo {
            get {
                return DeployGeneratedAndroid.AdsServiceInfo;
            }
        }

        public static string AnalyticsServiceInfo {
            get {
                return DeployGeneratedAndroid.AnalyticsServiceInfo;
            }
        }

        public static string ChannelName {
            get {
                return DeployGeneratedAndroid.ChannelName;
            }
        }
    }
}
