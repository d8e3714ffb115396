/*
 * Starts an Android ad SDK and reports the outcome back to Unity code. Init stores the completion
 * handler and the current activity, then queues the SDK's debug-mode and init calls onto the UI
 * thread. The SDK answers through an IInitListener proxy. That proxy maps the status code to
 * success or failure and invokes the stored handler on the Unity thread. RunOnUIThread is the
 * entry point the ad classes use to run their Java work on the UI thread.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.MeiZu
{
    public class MZAndroidNative
    {
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";

        public AndroidJavaObject activity { get; private set; }

        private InitCompleteHandler _onInitComplete;

        public void Init(string appId, string productName, InitCompleteHandler onComplete)
        {
            // The handler is stored before anything is queued, so the listener can reach it
            // whenever the SDK calls back.
            _onInitComplete = onComplete;

            AndroidJavaClass unityPlayer = new AndroidJavaClass(PlayerClass);
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaRunnable r = delegate
            {
                AndroidJavaClass initClass = new AndroidJavaClass("com.shenqi.sqsdk.SQInit");
                initClass.CallStatic("setDebugModel", true);
                initClass.CallStatic("Init", activity, appId, new IInitListener(this));
            };
            RunOnUIThread(r);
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

        /// <summary>
        /// Java proxy for the SDK's init listener interface. It holds the owning instance so it can
        /// reach that instance's private handler.
        /// </summary>
        private class IInitListener : AndroidJavaProxy
        {
            private MZAndroidNative _mzAndroidNative;

            public IInitListener(MZAndroidNative androidNative) : base("com.shenqi.sdk.listener.IInitListener")
            {
                _mzAndroidNative = androidNative;
            }

            public void onInit(int initStatus, string msg)
            {
                // Status 0 is success; any other value, such as 1 or -1, is treated as failure.
                bool success = true;
                if(initStatus == 0)
                {
                    Debug.Log("魅族广告SDK初始化成功");
                }
                else
                {
                    success = false;
                    Debug.Log("魅族广告SDK初始化失败");
                }
                // The SDK calls back on a Java thread, so the handler is passed to the Unity
                // thread. A null handler is skipped.
                UnityThreadRunner.RunOnUnityThread(delegate
                {
                    _mzAndroidNative._onInitComplete?.Invoke(success);
                });
            }
        }
    }
}
