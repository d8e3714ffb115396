/*
 * Starts a third-party Android ad SDK from Unity and keeps handles to the Unity activity, the
 * SDK's ad manager and its ad-native object. Init reads the current activity from the Unity player
 * class on the calling thread. It then queues the SDK configuration and setup onto the Android UI
 * thread through RunOnUIThread. Because that work runs later, ttAdManager and ttAdNative stay null
 * until the queued runnable has run, so callers cannot use them right after Init returns.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.KuaiXiao
{
    public class KXAndroidNative
    {
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";

        public AndroidJavaObject activity { get; private set; }
        public AndroidJavaObject ttAdManager { get; private set; }
        public AndroidJavaObject ttAdNative { get; private set; }

        public void Init(string appId, string productName)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass(PlayerClass);
            // activity must be set before RunOnUIThread is called, because that method refuses to
            // queue anything while it is null.
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaRunnable runnable = delegate
            {
                AndroidJavaClass ttAdSdkClass = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk");
                AndroidJavaObject configBuilder = new AndroidJavaObject("com.bytedance.sdk.openadsdk.TTAdConfig$Builder");
                // Each builder setter is called only for its effect on the builder. The returned
                // object is discarded, and build is later called on the same builder.
                configBuilder.Call<AndroidJavaObject>("appId", appId);
                configBuilder.Call<AndroidJavaObject>("useTextureView", true);
                configBuilder.Call<AndroidJavaObject>("appName", productName);
                configBuilder.Call<AndroidJavaObject>("titleBarTheme", 1);
                configBuilder.Call<AndroidJavaObject>("allowShowNotify", true);
                configBuilder.Call<AndroidJavaObject>("allowShowPageWhenScreenLock", true);
                configBuilder.Call<AndroidJavaObject>("debug", true);
                var networkTypes = new int[] { 4, 3 };
                configBuilder.Call<AndroidJavaObject>("directDownloadNetworkType", networkTypes);
                configBuilder.Call<AndroidJavaObject>("supportMultiProcess", false);
                AndroidJavaObject ttAdConfig = configBuilder.Call<AndroidJavaObject>("build");
                ttAdSdkClass.CallStatic<AndroidJavaObject>("init", activity, ttAdConfig);

                // The ad manager can only be fetched after init has run with the built config. The
                // ad-native object is then created from that manager for this activity.
                ttAdManager = ttAdSdkClass.CallStatic<AndroidJavaObject>("getAdManager");
                ttAdManager.Call("requestPermissionIfNecessary", activity);
                ttAdNative = ttAdManager.Call<AndroidJavaObject>("createAdNative", activity);
            };
            RunOnUIThread(runnable);
        }
        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // With no activity the runnable is dropped after an error is logged, and nothing
            // retries it.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }
            activity.Call("runOnUiThread", runnable);
        }
    }
}
