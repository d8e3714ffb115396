/*
 * Fetches the current Android activity from UnityPlayer's static currentActivity field, for JNI
 * calls such as runOnUiThread.
 */
using UnityEngine;

namespace Fancy {
    public class AndroidUtil {
        public static AndroidJavaObject GetCurrentActivity() {
            AndroidJavaClass  unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return  unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
