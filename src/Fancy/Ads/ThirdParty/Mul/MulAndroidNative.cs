/*
 * Starts a third-party ad library on Android and provides the UI-thread runner its ad classes
 * share. Init records the current activity and appId on the calling thread. On the UI thread it
 * then sets an application id on a social SDK, starts the ad library with the activity, starts ad
 * preloading and reports success to the completion handler on the Unity thread. No result from the
 * library is checked, so success is reported whenever that runnable finishes without throwing.
 * GetSign is a standalone diagnostic that logs a Base64 SHA digest of each signature of the app
 * package.
 */
using UnityEngine;

namespace Fancy.Ads.ThirdParty.Mul
{
    public class MulAndroidNative
    {
        private const string PlayerClass = "com.unity3d.player.UnityPlayer";

        private AndroidJavaObject _MulAdManager;

        public AndroidJavaObject activity { get; private set; }
        public string appId { get; private set; }

        public void Init(string appId, InitCompleteHandler onComplete)
        {
            var unityPlayer = new AndroidJavaClass(PlayerClass);
            activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            this.appId = appId;
            AndroidJavaRunnable r = delegate
            {
                AndroidJavaClass facebookSdkClass = new AndroidJavaClass("com.facebook.FacebookSdk");
                facebookSdkClass.CallStatic("setApplicationId", "YOUR_FACEBOOK_APP_ID");
                AndroidJavaClass javaClass = new AndroidJavaClass("com.unapp.shelln.coren.CoreMain");
                javaClass.CallStatic("init", activity);

                //预加载广告
                javaClass.CallStatic("cacheAd");
                Debug.Log("Mul inited....");

                // A null handler is allowed; the callback is then skipped.
                if (onComplete != null)
                {
                    // This runnable runs on the UI thread, so the handler is passed to the Unity
                    // thread.
                    UnityThreadRunner.RunOnUnityThread(delegate
                    {
                        onComplete(true);
                    });
                }
            };
            Debug.Log("Mul init start....");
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

        public static void GetSign()
        {
            AndroidJavaClass playerClass = new AndroidJavaClass(PlayerClass);

            AndroidJavaObject context = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = context.Call<AndroidJavaObject>("getPackageManager");
            string packageName = context.Call<string>("getPackageName");
            AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0x00000040);
            // Each signature is hashed and logged on its own.
            AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
            foreach (AndroidJavaObject signature in signatures)
            {
                AndroidJavaClass messageDigestClass = new AndroidJavaClass("java.security.MessageDigest");
                // A fresh digest is taken for each signature, so the hashes of different
                // signatures are not mixed.
                AndroidJavaObject md = messageDigestClass.CallStatic<AndroidJavaObject>("getInstance", "SHA");
                byte[] b = signature.Call<byte[]>("toByteArray");
                md.Call("update", b);
                // The raw digest bytes are Base64-encoded, and that text is logged together with
                // its length.
                string key = new AndroidJavaClass("android.util.Base64").CallStatic<string>("encodeToString", md.Call<byte[]>("digest"), 0);
                Debug.Log("key:" + key);
                Debug.Log("key length: " + key.Length);
            }
        }
    }
}
