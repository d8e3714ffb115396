// Stand-in for GoKit's tweens: AbstractGoTween (finish, destroy) and GoTween, which moves the
// config's properties of its target from their values when it starts (after the delay).
using System;
using System.Reflection;
using UnityEngine;

public abstract class AbstractGoTween
{
    internal bool finished;

    internal abstract void Tick(float deltaTime);

    /// <summary>Jumps to the end and calls the completion handler.</summary>
    public abstract void complete();

    /// <summary>Stops where it is, without the completion handler.</summary>
    public void destroy() { finished = true; }
}

public class GoTween : AbstractGoTween
{
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    readonly object _target;
    readonly float _duration;
    readonly GoTweenConfig _config;
    readonly GoTweenConfig.Property[] _properties;
    readonly MemberInfo[] _members;
    readonly object[] _from;
    readonly object[] _to;
    float _delayLeft;
    float _elapsed;
    bool _started;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        _target = target;
        _duration = duration;
        _config = config;
        _delayLeft = config.delay;
        _properties = config.properties.ToArray();
        _members = new MemberInfo[_properties.Length];
        _from = new object[_properties.Length];
        _to = new object[_properties.Length];
        for (int i = 0; i < _properties.Length; i++) _members[i] = FindMember(target.GetType(), _properties[i].name);
    }

    static MemberInfo FindMember(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var m = (MemberInfo)t.GetProperty(name, Flags) ?? t.GetField(name, Flags);
            if (m != null) return m;
        }
        throw new ArgumentException("GoTween: " + type.Name + " has no property " + name);
    }

    object Get(int i)
    {
        var p = _members[i] as PropertyInfo;
        return p != null ? p.GetValue(_target) : ((FieldInfo)_members[i]).GetValue(_target);
    }

    void Set(int i, object value)
    {
        var p = _members[i] as PropertyInfo;
        if (p != null) p.SetValue(_target, value); else ((FieldInfo)_members[i]).SetValue(_target, value);
    }

    void Begin()
    {
        _started = true;
        for (int i = 0; i < _properties.Length; i++)
        {
            _from[i] = Get(i);
            _to[i] = _properties[i].relative ? (object)((dynamic)_from[i] + (dynamic)_properties[i].end) : _properties[i].end;
        }
    }

    void Apply(float t)
    {
        float eased = Go.Ease(_config.easeType, t);
        for (int i = 0; i < _properties.Length; i++)
        {
            if (!_properties[i].shake)
            {
                dynamic from = _from[i], to = _to[i];
                Set(i, (object)(from + (to - from) * eased));
            }
            else if (t >= 1f)
            {
                Set(i, _from[i]);
            }
            else if (Time.frameCount % _properties[i].frameMod == 0)
            {
                var m = (Vector3)_properties[i].end * (1f - t);
                Set(i, (Vector3)_from[i] + new Vector3(UnityEngine.Random.Range(-m.x, m.x), UnityEngine.Random.Range(-m.y, m.y), UnityEngine.Random.Range(-m.z, m.z)));
            }
        }
    }

    bool TargetDestroyed
    {
        get
        {
            var o = _target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }
    }

    internal override void Tick(float deltaTime)
    {
        if (TargetDestroyed)
        {
            finished = true;
            return;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= deltaTime;
            if (_delayLeft > 0f) return;
            deltaTime = -_delayLeft;
        }
        if (!_started) Begin();
        _elapsed += deltaTime;
        int iterations = _config.iterations;
        if (_duration <= 0f || (iterations >= 0 && _elapsed >= _duration * iterations))
        {
            complete();
            return;
        }
        int iteration = (int)(_elapsed / _duration);
        float t = _elapsed / _duration - iteration;
        Apply(_config.loopType == GoLoopType.PingPong && iteration % 2 == 1 ? 1f - t : t);
    }

    /// <summary>An even count of ping-pong iterations ends where it began.</summary>
    public override void complete()
    {
        if (finished) return;
        finished = true;
        if (TargetDestroyed) return;
        if (!_started) Begin();
        int iterations = _config.iterations;
        bool back = _config.loopType == GoLoopType.PingPong && iterations > 0 && iterations % 2 == 0;
        Apply(back ? 0f : 1f);
        if (_config.onCompleteHandler != null) _config.onCompleteHandler(this);
    }
}
