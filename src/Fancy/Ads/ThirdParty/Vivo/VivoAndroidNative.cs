/*
 * Starts the native union and ad SDKs and gives ad objects a way to run code on the Android UI
 * thread. Init takes the current activity from the Unity player, then runs the SDK setup on the UI
 * thread and posts onComplete(true) back to the Unity thread. Ad classes read activity and appId
 * from here when they build their native objects.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Vivo
{
    public class VivoAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }
        private AndroidJavaObject _vivoAdManager;
        public string appId { get; private set; }

        public void Init(string appId, InitCompleteHandler onComplete)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Read on the calling thread before the runnable is queued, since RunOnUIThread needs
            // it.
            this.activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            this.appId = appId;
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                AndroidJavaClass unionSdkClass = new AndroidJavaClass("com.vivo.unionsdk.open.VivoUnionSDK");
                // The union SDK is started before the ad manager, with the same activity and
                // appId.
                unionSdkClass.CallStatic("initSdk", activity, appId, false);

                //初始化广告SDK
                AndroidJavaClass managerClz = new AndroidJavaClass("com.vivo.mobilead.manager.VivoAdManager");
                _vivoAdManager = managerClz.CallStatic<AndroidJavaObject>("getInstance");
                _vivoAdManager.Call("init", activity, appId);

                Debug.Log("vivo inited....");
                if (onComplete != null)
                {
                    // Only true is reported, and it is moved to the Unity thread because this code
                    // runs on the UI thread.
                    UnityThreadRunner.RunOnUnityThread(() => { onComplete(true); });
                }
            });

            Debug.Log("vivo init start....");
            RunOnUIThread(runnable);
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // With no activity, because Init has not run, the runnable is logged and dropped.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }
    }
}
