// Stand-in for GoKit's GoTweenConfig: which properties a tween moves, and its ease, delay, loops
// and completion handler. One config may start many tweens; it keeps no per-tween state.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
    internal sealed class Property
    {
        public string name;
        public object end;
        public bool relative;
        public bool shake;
        public int frameMod = 1;
    }

    internal readonly List<Property> properties = new List<Property>();
    internal float delay;
    internal int iterations = 1;
    internal GoLoopType loopType;
    public GoEaseType easeType = GoEaseType.Linear;
    public Action<AbstractGoTween> onCompleteHandler;

    GoTweenConfig Add(string name, object end, bool isRelative)
    {
        properties.Add(new Property { name = name, end = end, relative = isRelative });
        return this;
    }

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return Add("position", endValue, isRelative); }
    public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) { return Add("localEulerAngles", endValue, isRelative); }
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add("localScale", endValue, isRelative); }
    public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false) { return Add("anchoredPosition", endValue, isRelative); }
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative); }
    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return Add(propertyName, endValue, isRelative); }

    /// <summary>Shakes the local position by up to magnitude, fading out over the tween, every
    /// frameMod-th frame; it ends where it started.</summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1)
    {
        properties.Add(new Property { name = "localPosition", end = shakeMagnitude, shake = true, frameMod = Math.Max(1, frameMod) });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }

    public GoTweenConfig setDelay(float seconds)
    {
        delay = seconds;
        return this;
    }

    /// <summary>iterations -1 loops for ever; each iteration lasts the tween's duration.</summary>
    public GoTweenConfig setIterations(int iterations, GoLoopType loopType)
    {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }
}
