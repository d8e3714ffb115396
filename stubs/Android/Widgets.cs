// Stand-in for the Android widgets that the ad code builds (View, RelativeLayout, FrameLayout and their LayoutParams)
// and android.widget.Toast, whose text prints through Debug.Log; as on Android, a toast is made only on a looper
// (UI) thread.
using System.Collections.Generic;
using UnityEngine;

namespace Android
{
    public class View
    {
        public const int VISIBLE = 0;
        public readonly string name;
        public int visibility;
        public ViewGroup parent;
        internal bool isWindowContent;

        public View(string name) { this.name = name; }

        public void setVisibility(int visibility) { this.visibility = visibility; }
        public ViewGroup getParent() { return parent; }

        /// <summary>Stand-in only: on screen, in the activity's content with every parent visible.</summary>
        public bool shown { get { return visibility == VISIBLE && (parent != null ? parent.shown : isWindowContent); } }
    }

    public class ViewGroup : View
    {
        public readonly List<View> children = new List<View>();

        public ViewGroup(string name) : base(name) { }

        public void addView(View child, LayoutParams layoutParams)
        {
            child.parent = this;
            children.Add(child);
        }

        public void removeView(View child)
        {
            children.Remove(child);
            child.parent = null;
        }
    }

    [JavaClass("android.widget.FrameLayout")]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Activity context) : base("FrameLayout") { }
    }

    [JavaClass("android.widget.RelativeLayout")]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Activity context) : base("RelativeLayout") { }
    }

    public class LayoutParams { }

    [JavaClass("android.widget.FrameLayout$LayoutParams")]
    public class FrameLayoutParams : LayoutParams
    {
        public FrameLayoutParams(int width, int height) { }
    }

    [JavaClass("android.widget.RelativeLayout$LayoutParams")]
    public class RelativeLayoutParams : LayoutParams
    {
        public RelativeLayoutParams(int width, int height) { }

        public void addRule(int verb) { }
    }

    [JavaClass("android.widget.Toast")]
    public class Toast
    {
        public const int LENGTH_SHORT = 0;
        public readonly string text;

        Toast(string text) { this.text = text; }

        public static Toast makeText(Activity context, string text, int duration)
        {
            if (!Activity.onUiThread) throw new AndroidJavaException("java.lang.RuntimeException: Can't toast on a thread that has not called Looper.prepare()");
            return new Toast(text);
        }

        public void show() { Debug.Log("[Toast] " + text); }

        public void cancel() { }
    }
}
