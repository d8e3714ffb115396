using UnityEngine;

namespace Fancy.ThirdParty {
    public class AnalyticsServiceInfo : ScriptableObject {
        public string vendor;
		
        [Header("Android")]
        public string androidAppKey;

        [Header("iOS")]
        public string iosAppKey;
		
        public string CurrentAppKey {
            get {
#if UNITY_IOS
                return iosAppKey;
#else
                return androidAppKey;
#endif
            }
        }
    }
}
