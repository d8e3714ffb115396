using System;
using System.Collections;
using UnityEngine;

namespace CandyWar
{
    /// <summary>
    /// Asks for the Android permissions the ad SDKs need and reports whether all of them are granted.
    /// </summary>
    public class CheckAndroidPermission : MonoBehaviour
    {
        // PackageManager.PERMISSION_GRANTED.
        private const int PermissionGranted = 0;
        private const int RequestCode = 1;

        [SerializeField]
        private string[] _permissions =
        {
            "android.permission.READ_PHONE_STATE",
            "android.permission.WRITE_EXTERNAL_STORAGE",
            "android.permission.ACCESS_FINE_LOCATION",
        };

        // Seconds the user has to answer the system dialog.
        [SerializeField]
        private float _answerTimeout = 5f;

        public void Init(Action<bool> callback)
        {
            StartCoroutine(Check(callback));
        }

        private IEnumerator Check(Action<bool> callback)
        {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            var missing = Missing(activity);
            if (missing.Length > 0)
            {
                activity.Call("requestPermissions", missing, RequestCode);
                // The answer comes back to the activity, so the grants are polled until all are in or the user took too long.
                var deadline = Time.realtimeSinceStartup + _answerTimeout;
                while (Missing(activity).Length > 0 && Time.realtimeSinceStartup < deadline)
                {
                    yield return null;
                }
            }
            callback(Missing(activity).Length == 0);
        }

        private string[] Missing(AndroidJavaObject activity)
        {
            return Array.FindAll(_permissions, p => activity.Call<int>("checkSelfPermission", p) != PermissionGranted);
        }
    }
}
