/*
 * Captures the Unity player's current Android activity and starts the game-center SDK and the
 * mob-ad SDK on that activity's UI thread. Every ad class in this namespace then sends its native
 * calls through the same activity and RunOnUIThread. Init therefore has to run before any ad loads
 * or shows. Until it has run, the activity is null and each queued runnable is dropped with an
 * error log.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Oppo
{
    public class OppoAndroidNative
    {
        const string appSecret = "YOUR_APP_SECRET";

        public AndroidJavaObject activity { get; private set; }

        private AndroidJavaObject _OppoAdManager;
        public string appId { get; private set; }

        public void Init(string appId, InitCompleteHandler onComplete)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The activity is set before the runnable is queued, because RunOnUIThread refuses to
            // run anything while this is null.
            this.activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            this.appId = appId;

            AndroidJavaRunnable runnable = () =>
            {
                AndroidJavaClass nearMeGameSdk = new AndroidJavaClass("com.nearme.game.sdk.GameCenterSDK");

                nearMeGameSdk.CallStatic(
                    "init",
                    appSecret,
                    this.activity);

                AndroidJavaClass mobAdManagerClass = new AndroidJavaClass("com.oppo.mobad.api.MobAdManager");
                AndroidJavaObject mobAdManager = mobAdManagerClass.CallStatic<AndroidJavaObject>("getInstance");

                AndroidJavaObject initBuilder =
                    new AndroidJavaObject("com.oppo.mobad.api.InitParams$Builder");

                // The builder's return value is discarded. build is then called on the same
                // builder instance.
                initBuilder.Call<AndroidJavaObject>("setDebug", true);

                AndroidJavaObject initParams = initBuilder.Call<AndroidJavaObject>("build");

                mobAdManager.Call("init", this.activity, this.appId, initParams);

                if (onComplete != null)
                {
                    // onComplete gets true once both init calls have returned. The call is posted
                    // back to the Unity thread because this code runs on the Android UI thread.
                    UnityThreadRunner.RunOnUnityThread(() => { onComplete(true); });
                }
            };
            
            Debug.Log("Oppo init start....");

            this.RunOnUIThread(runnable);
        }


        public void RunOnUIThread(AndroidJavaRunnable runnable)
        {
            // With no activity there is no UI thread to post to, so the runnable is logged and
            // discarded rather than run.
            if (this.activity == null)
            {
                Debug.LogError("Activity is NULL! Failed to run runnable.");
                return;
            }

            this.activity.Call("runOnUiThread", runnable);
        }
    }
}
