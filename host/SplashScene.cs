// Scene 0, Splash: the permission check, the ads, and an interstitial on later launches.
using static CandyWar.Host.SceneKit;

namespace CandyWar.Host
{
    public static class SplashScene
    {
        public static void Build()
        {
            var splash = Obj("Splash");
            Add<SplashController>(splash).Set("_checkAndroidPermission", Add<CheckAndroidPermission>(splash));
        }
    }
}
