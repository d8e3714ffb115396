// Stand-in for the GoKit tween library: Go.to starts a tween that moves named properties (or fields)
// of a target over frames. Tweens advance by Time.deltaTime once a frame through Engine.onFrame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GoKit's GoEaseType has many more members, such as the In and InOut forms of each curve; only
/// these five exist in this stub.
/// </summary>
public enum GoEaseType { Linear, QuadOut, CircOut, BackInOut, BounceOut }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoShakeType { Position }

public static class Go
{
    static readonly List<AbstractGoTween> s_tweens = new List<AbstractGoTween>();

    static Go()
    {
        Engine.onFrame += Update;
        Engine.onReset += s_tweens.Clear;
    }

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        var tween = new GoTween(target, duration, config);
        s_tweens.Add(tween);
        return tween;
    }

    static void Update()
    {
        foreach (var tween in s_tweens.ToArray())
        {
            if (!tween.finished) tween.Tick(Time.deltaTime);
            if (tween.finished) s_tweens.Remove(tween);
        }
    }

    /// <summary>Eases t (0..1) as Robert Penner's equations do.</summary>
    internal static float Ease(GoEaseType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case GoEaseType.QuadOut: return t * (2f - t);
            case GoEaseType.CircOut: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case GoEaseType.BackInOut:
                const float s2 = s * 1.525f;
                t *= 2f;
                if (t < 1f) return 0.5f * t * t * ((s2 + 1f) * t - s2);
                t -= 2f;
                return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
            case GoEaseType.BounceOut:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default: return t;
        }
    }
}
