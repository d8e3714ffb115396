/*
 * Static analytics facade: each call is forwarded unchanged to one IFancyAnalytics implementation.
 */
using Fancy.ThirdParty;

namespace Fancy {
    public static class FancyAnalytics {
        /// <summary>
        /// Fixed at type initialization to FancyAnalyticsNull, which only writes to the Unity log.
        /// Being readonly, it cannot be replaced at runtime.
        /// </summary>
        public static readonly IFancyAnalytics Implementation = new FancyAnalyticsNull();
		
        public static void Init() {
            Implementation.Init();
        }

        public static void StartLevel(string level) {
            Implementation.StartLevel(level);
        }

        public static void FinishLevel(string level) {
            Implementation.FinishLevel(level);
        }

        public static void FailLevel(string level) {
            Implementation.FailLevel(level);
        }

        public static void CustomEvent(string eventId, string info) {
            Implementation.CustomEvent(eventId, info);
        }
    }
}
