/*
 * Starts the native ad SDK for this provider and gives ad objects a way to run code on the Android
 * UI thread. Init takes the current activity from the Unity player on the calling thread. It then
 * runs the SDK setup inside a runnable on the UI thread and finally posts onComplete(true) to the
 * Unity thread. RunOnUIThread depends on the activity that Init stored.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.SSP
{
    public class SSPAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }
        AndroidJavaObject _SSPAdManager;
        public string appId { get; private set; }

        public void Init(string appId, InitCompleteHandler onComplete)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The activity is fetched before the runnable is queued, because RunOnUIThread needs
            // it to post anything at all.
            this.activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            this.appId = appId;
            AndroidJavaRunnable runnable = new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject configBuilder = new AndroidJavaObject("com.zero.mediation.config.TAdManager$AdConfigBuilder");
                // The setters' return values are discarded; build later reads the state they set
                // on configBuilder.
                configBuilder.Call<AndroidJavaObject>("setAppToken", "YOUR_SSP_APP_TOKEN");
                configBuilder.Call<AndroidJavaObject>("setAppId", appId);
                configBuilder.Call<AndroidJavaObject>("setDebug", true);
                configBuilder.Call<AndroidJavaObject>("enableTrack", true);
                AndroidJavaObject adCfg = configBuilder.Call<AndroidJavaObject>("build");

                AndroidJavaClass TAdManagerClazz = new AndroidJavaClass("com.zero.mediation.config.TAdManager");
                // The mediation SDK is started with the built config, and then the mobile ads SDK
                // is started with the same activity.
                TAdManagerClazz.CallStatic("init", activity, adCfg);
                AndroidJavaClass mobileAdClz = new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
                mobileAdClz.CallStatic("initialize", activity, "YOUR_ADMOB_APP_ID");

                Debug.Log("SSP inited....");
                // Completion is only ever reported as true, and it is marshalled to the Unity
                // thread because this code runs on the UI thread.
                if (onComplete != null)
                {
                    UnityThreadRunner.RunOnUnityThread(() => { onComplete(true); });
                }
            });

            Debug.Log("SSP init start....");
            RunOnUIThread(runnable);
        }
        
        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // Without an activity, which happens when Init has not run, the runnable is logged and
            // dropped rather than queued.
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }
    }
}
