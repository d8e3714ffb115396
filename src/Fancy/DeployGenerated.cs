/*
 * Per-platform constant strings that name the ads service, the analytics service and the channel.
 * DeployResult exposes the Android set, and ServiceInfoProvider turns these names into Resources
 * paths.
 */
namespace Fancy {
    public class DeployGeneratedAndroid {
        public const string AdsServiceInfo      = "Mul";
        public const string AnalyticsServiceInfo = "";
        public const string ChannelName          = "None";
    }
	
    public class DeployGeneratediOS {
        public const string AdsServiceInfo      = "";
        public const string AnalyticsServiceInfo = "Umeng";
        public const string ChannelName          = "Kuaixiao";
    }
}
