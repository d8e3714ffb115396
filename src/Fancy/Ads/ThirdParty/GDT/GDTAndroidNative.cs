/*
 * Holds the current Unity activity and app id for the GDT ad classes, and runs Java runnables on
 * the Android UI thread through that activity. Init must run first, because RunOnUIThread drops
 * work while activity is null.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.GDT
{
    public class GDTAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }
        public string appId { get; private set; }
        private AndroidJavaObject _GDTAdManager;
        public void Init(string appId, InitCompleteHandler onComplete) {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            this.appId = appId;
            if (onComplete != null) {
                // Init reports success without calling into the SDK. The callback is queued
                // through UnityThreadRunner rather than called inline.
                UnityThreadRunner.RunOnUnityThread(() =>
                {
                    onComplete(true);
                });
            }
            Debug.Log("GDT init start....");
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            if (activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }
            activity.Call("runOnUiThread", runnable);
        }
    }
}
