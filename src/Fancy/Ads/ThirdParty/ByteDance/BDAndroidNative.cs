/*
 * Starts the ByteDance ad SDK on Android and holds the three Java objects that the ad classes
 * share: the current activity, the ad manager and the ad-native factory. Init reads the activity
 * at once on the calling thread. It then posts the SDK setup to the activity's UI thread, so
 * ttAdManager and ttAdNative stay null until that posted work runs. RunOnUIThread is the path the
 * ad classes use to reach the UI thread, and it needs Init to have set the activity first.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.ByteDance
{
    public class BDAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }
        public AndroidJavaObject ttAdManager { get; private set; }
        public AndroidJavaObject ttAdNative { get; private set; }

        public void Init(string appId, string productName)
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            var runnable = new AndroidJavaRunnable(() =>
            {
                var ttAdSdkClass = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk");
                var builder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.TTAdConfig$Builder");
                // Each builder call's return value is discarded, so these options reach build()
                // only through the builder object itself.
                builder.Call<AndroidJavaObject>("appId", appId);
                builder.Call<AndroidJavaObject>("useTextureView", true);
                builder.Call<AndroidJavaObject>("appName", productName);
                builder.Call<AndroidJavaObject>("titleBarTheme", 1);
                builder.Call<AndroidJavaObject>("allowShowNotify", true);
                builder.Call<AndroidJavaObject>("allowShowPageWhenScreenLock", true);
                builder.Call<AndroidJavaObject>("debug", true);
                int[] networkTypes = {4, 3};
                builder.Call<AndroidJavaObject>("directDownloadNetworkType", networkTypes);
                builder.Call<AndroidJavaObject>("supportMultiProcess", false);

                var ttAdConfig = builder.Call<AndroidJavaObject>("build");
                // The SDK is initialised with the finished config before getAdManager is asked for
                // the manager that createAdNative needs.
                ttAdSdkClass.CallStatic<AndroidJavaObject>("init", activity, ttAdConfig);

                ttAdManager = ttAdSdkClass.CallStatic<AndroidJavaObject>("getAdManager");
                ttAdManager.Call("requestPermissionIfNecessary", activity);

                ttAdNative = ttAdManager.Call<AndroidJavaObject>("createAdNative", activity);
            });

            RunOnUIThread(runnable);
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // Without a prior Init the activity is null, so the runnable is dropped after logging
            // instead of throwing.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }
    }
}
