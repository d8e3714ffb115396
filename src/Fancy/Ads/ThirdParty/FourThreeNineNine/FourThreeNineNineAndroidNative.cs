/*
 * Starts the 4399 ad union SDK on Android and reports success or failure to a handler supplied by
 * the caller. Init captures the current activity, then posts the SDK's init call to the UI thread
 * with a listener proxy that wraps the handler. The listener moves the result onto the Unity
 * thread and clears its stored handler there, so the first queued action to run calls the handler
 * with true or false and later ones find it null.
 */
using Fancy.Ads.ThirdParty.GDT;
using UnityEngine;

namespace Fancy.Ads.ThirdParty.FourThreeNineNine
{
    public class FourThreeNineNineAndroidNative
    {
        public AndroidJavaObject activity { get; private set; }

        public void Init(string appId, InitCompleteHandler onComplete)
        {
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // Must run on UI thread.
            var runnable = new AndroidJavaRunnable(() =>
            {
                var auSdkClazz = new AndroidJavaClass("com.mob4399.adunion.AdUnionSDK");
                auSdkClazz.CallStatic("init", activity, appId, new OnAuInitListener(onComplete));
            });

            // If currentActivity was null, RunOnUIThread drops the runnable, so the SDK is never
            // initialised and onComplete is never called.
            RunOnUIThread(runnable);
        }

        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            if (activity == null)
            {
                UnityEngine.Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            activity.Call("runOnUiThread", runnable);
        }

        private class OnAuInitListener : AndroidJavaProxy
        {
            /// <summary>
            /// This field is not readonly because the queued Unity-thread actions clear it, which
            /// keeps later callbacks from calling the handler again.
            /// </summary>
            private InitCompleteHandler _onComplete;

            public OnAuInitListener(InitCompleteHandler onComplete) :
                base("com.mob4399.adunion.listener.OnAuInitListener")
            {
                _onComplete = onComplete;
            }

            public void onSucceed()
            {
                // The null check runs on the callback thread while the clearing happens on the
                // Unity thread, so a second callback can queue before the first clears it. In that
                // case the inner handler is null and nothing is called.
                if (_onComplete != null)
                {
                    UnityThreadRunner.RunOnUnityThread(() =>
                    {
                        var handler = _onComplete;
                        _onComplete = null;
                        if (handler != null)
                        {
                            handler(true);
                        }
                    });
                }
            }

            /// <summary>
            /// Failure is logged on the callback thread. It is then reported as false through the
            /// same field onSucceed uses, so whichever of the two queued actions runs first decides
            /// the reported result.
            /// </summary>
            public void onFailed(string message)
            {
                Debug.LogError("4399 广告初始化失败: " + message);
                if (_onComplete != null)
                {
                    UnityThreadRunner.RunOnUnityThread(() =>
                    {
                        var handler = _onComplete;
                        _onComplete = null;
                        if (handler != null)
                        {
                            handler(false);
                        }
                    });
                }
            }
        }
    }
}
