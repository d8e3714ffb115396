// Stand-in for the Unity player's Android side: UnityPlayer.currentActivity (android.app.Activity with its content
// view, UI thread, resources, package manager and runtime permissions), the package's signing certificate, and
// JavaTime, the stand-in's clock for work the Java side does later.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Android
{
    /// <summary>Stand-in only: work the Java side does later runs on the frame its simulated seconds have passed.</summary>
    public static class JavaTime
    {
        static readonly List<KeyValuePair<float, Action>> s_due = new List<KeyValuePair<float, Action>>();

        static JavaTime()
        {
            Engine.onFrame += Run;
            Engine.onReset += s_due.Clear;
        }

        public static void After(float seconds, Action action)
        {
            s_due.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, action));
        }

        static void Run()
        {
            foreach (var due in s_due.Where(d => d.Key <= Time.unscaledTime).ToArray())
            {
                s_due.Remove(due);
                due.Value();
            }
        }
    }

    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        static UnityPlayer() { Engine.onReset += () => currentActivity = new Activity(); }
    }

    /// <summary>The Unity player's activity. Runnables for its UI thread run at once.</summary>
    public class Activity
    {
        /// <summary>Stand-in only: true while a runnable runs on the UI thread, the one looper thread here.</summary>
        internal static bool onUiThread;

        public const int ContentId = 0x01020002; // android.R.id.content
        public readonly FrameLayout content;
        readonly HashSet<string> _granted = new HashSet<string>();

        public Activity() { content = new FrameLayout(this) { isWindowContent = true }; }

        public void runOnUiThread(AndroidJavaRunnable action)
        {
            var was = onUiThread;
            onUiThread = true;
            try { action(); }
            finally { onUiThread = was; }
        }
        public Resources getResources() { return new Resources(); }
        public View findViewById(int id) { return id == ContentId ? content : null; }
        public Activity getApplicationContext() { return this; }
        public PackageManager getPackageManager() { return new PackageManager(); }
        public string getPackageName() { return Application.identifier; }

        public int checkSelfPermission(string permission)
        {
            return _granted.Contains(permission) ? PackageManager.PERMISSION_GRANTED : PackageManager.PERMISSION_DENIED;
        }

        /// <summary>The system asks the user, who grants them; the answer comes half a second later.</summary>
        public void requestPermissions(string[] permissions, int requestCode)
        {
            Debug.Log("[Android] permission dialog: " + string.Join(", ", permissions));
            JavaTime.After(0.5f, () => _granted.UnionWith(permissions));
        }
    }

    public class Resources
    {
        public int getIdentifier(string name, string defType, string defPackage)
        {
            return name == "content" && defType == "id" && defPackage == "android" ? Activity.ContentId : 0;
        }
    }

    public class PackageManager
    {
        public const int GET_SIGNATURES = 0x40;
        public const int PERMISSION_GRANTED = 0;
        public const int PERMISSION_DENIED = -1;

        public PackageInfo getPackageInfo(string packageName, int flags)
        {
            var signed = (flags & GET_SIGNATURES) != 0;
            return new PackageInfo { signatures = signed ? new[] { new Signature() } : null };
        }
    }

    public class PackageInfo
    {
        public Signature[] signatures;
    }

    /// <summary>The stand-in's signing certificate.</summary>
    public class Signature
    {
        public byte[] toByteArray() { return Encoding.UTF8.GetBytes("CN=CandyWar stand-in, O=Fancy, C=CN"); }
    }
}
