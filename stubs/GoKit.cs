// Stand-in for the GoKit tween library: Go.to / GoTween / GoTweenChain animating transforms and named
// members frame by frame from a hidden runner, written from the calls in src/.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GoEase { }
namespace GoEase.Core { }
namespace Prime31.ZestKit { }

public enum GoEaseType {
    Linear, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut, SineIn, SineOut, SineInOut,
    BackIn, BackOut, BackInOut, ElasticIn, ElasticOut, ElasticInOut, BounceIn, BounceOut, BounceInOut, Punch, Spring
}

public enum GoShakeType { Position, Scale, Eulers }

public enum GoLoopType { RestartFromBeginning, PingPong }

/// <summary>
/// Owns the running tweens and chains; a hidden "GoKit" object advances them every frame.
/// </summary>
public static class Go {
    static readonly List<object> items = new List<object>();
    static Runner runner;

    class Runner : MonoBehaviour {
        /// <summary>
        /// The runner advances every tween and chain once per Update using the scaled
        /// Time.deltaTime. Real GoKit also lets a tween be driven in LateUpdate, in FixedUpdate or
        /// by unscaled time through its update type, and this stub has no such choice.
        /// </summary>
        void Update() {
            foreach (object item in items.ToArray()) {
                // Skips what a callback earlier in this frame has killed.
                if (!items.Contains(item))
                    continue;
                GoTween tween = item as GoTween;
                if (tween != null ? tween.Advance(Time.deltaTime) : ((GoTweenChain) item).Advance(Time.deltaTime))
                    items.Remove(item);
            }
        }
    }

    /// <summary>
    /// A destroyed runner means the engine was reset: its tweens are dropped.
    /// </summary>
    static void DropIfReset() {
        if (runner == null)
            items.Clear();
    }

    internal static void Add(object item) {
        DropIfReset();
        if (runner == null) {
            GameObject go = new GameObject("GoKit");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        items.Add(item);
    }

    public static GoTween to(object target, float duration, GoTweenConfig config) {
        GoTween tween = new GoTween(target, duration, config);
        Add(tween);
        return tween;
    }

    /// <summary>
    /// Removes the standalone tweens on target without completing them; chains keep theirs.
    /// </summary>
    public static void killAllTweensWithTarget(object target) {
        DropIfReset();
        items.RemoveAll(i => i is GoTween t && t.target == target);
    }

    public static bool TweenIsRunning(object target) {
        DropIfReset();
        return items.Exists(i => i is GoTween t && t.target == target);
    }
}

public class GoTweenConfig {
    /// <summary>
    /// One animated member: its name on the target, the end value (or shake magnitude) as floats.
    /// </summary>
    internal class Prop {
        public string name;
        public float[] value;
        public bool relative, shortWay, shake;
    }

    internal readonly List<Prop> props = new List<Prop>();
    internal float delay;
    internal GoEaseType easeType = GoEaseType.Linear;
    internal int iterations = 1;
    internal GoLoopType loopType;
    internal Action<object> onCompleteHandler;

    GoTweenConfig Add(string name, float[] value, bool relative, bool shortWay = false, bool shake = false) {
        props.Add(new Prop { name = name, value = value, relative = relative, shortWay = shortWay, shake = shake });
        return this;
    }

    static float[] V3(Vector3 v) => new[] { v.x, v.y, v.z };

    public GoTweenConfig scale(float endValue, bool isRelative = false) => scale(new Vector3(endValue, endValue, endValue), isRelative);
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) => Add("localScale", V3(endValue), isRelative);
    public GoTweenConfig position(Vector3 endValue, bool isRelative = false) => Add("position", V3(endValue), isRelative);
    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) => Add("localPosition", V3(endValue), isRelative);
    public GoTweenConfig localEulerAngles(Vector3 endValue, bool isRelative = false) => Add("localEulerAngles", V3(endValue), isRelative);
    public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) => Add("localEulerAngles", V3(endValue), isRelative, true);

    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position) =>
        Add(shakeType == GoShakeType.Position ? "position" : shakeType == GoShakeType.Scale ? "localScale" : "localEulerAngles",
            V3(shakeMagnitude), false, false, true);

    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) =>
        Add(propertyName, new[] { endValue.r, endValue.g, endValue.b, endValue.a }, isRelative);
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) => Add(propertyName, new[] { endValue }, isRelative);
    public GoTweenConfig vector2Prop(string propertyName, Vector2 endValue, bool isRelative = false) =>
        Add(propertyName, new[] { endValue.x, endValue.y }, isRelative);

    public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
    public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
    public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning) {
        this.iterations = iterations;
        this.loopType = loopType;
        return this;
    }
    public GoTweenConfig onComplete(Action<object> onComplete) { onCompleteHandler = onComplete; return this; }
}

public class GoTween {
    internal readonly object target;
    readonly float duration;
    readonly GoTweenConfig config;
    float delayLeft, elapsed;
    int iterationsDone;
    bool started, completed, forward = true;
    MemberInfo[] members;
    float[][] starts, ends;

    public GoTween(object target, float duration, GoTweenConfig config) {
        this.target = target;
        this.duration = duration;
        this.config = config;
        delayLeft = config.delay;
    }

    /// <summary>
    /// Moves the tween on by dt seconds; true once it has completed or its target is destroyed.
    /// </summary>
    internal bool Advance(float dt) {
        // completed stays set even if onComplete throws, so the handler never runs twice.
        if (completed || target is UnityEngine.Object o && o == null)
            return true;
        if (!started) {
            delayLeft -= dt;
            if (delayLeft > 0)
                return false;
            dt = -delayLeft;
            Begin();
        }
        elapsed += dt;
        if (elapsed >= duration) {
            SetExact(forward);
            iterationsDone++;
            if (config.iterations >= 0 && iterationsDone >= config.iterations) {
                completed = true;
                config.onCompleteHandler?.Invoke(this);
                return true;
            }
            elapsed -= duration;
            if (config.loopType == GoLoopType.PingPong)
                forward = !forward;
        }
        float t = duration > 0 ? Mathf.Min(elapsed / duration, 1) : 0;
        Apply(Ease(config.easeType, forward ? t : 1 - t));
        return false;
    }

    /// <summary>
    /// Captures the start values and works out the end values, when the tween really starts.
    /// </summary>
    void Begin() {
        started = true;
        int n = config.props.Count;
        members = new MemberInfo[n];
        starts = new float[n][];
        ends = new float[n][];
        for (int i = 0; i < n; i++) {
            GoTweenConfig.Prop p = config.props[i];
            members[i] = (MemberInfo) target.GetType().GetProperty(p.name) ?? target.GetType().GetField(p.name);
            float[] s = starts[i] = ToFloats(members[i] is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo) members[i]).GetValue(target));
            ends[i] = new float[s.Length];
            for (int j = 0; j < s.Length; j++)
                ends[i][j] = p.shake ? s[j] : p.relative ? s[j] + p.value[j] : p.shortWay ? s[j] + Mathf.DeltaAngle(s[j], p.value[j]) : p.value[j];
        }
    }

    void Apply(float e) {
        for (int i = 0; i < members.Length; i++) {
            GoTweenConfig.Prop p = config.props[i];
            float[] s = starts[i], v = new float[s.Length];
            for (int j = 0; j < s.Length; j++)
                v[j] = p.shake ? s[j] + UnityEngine.Random.Range(-p.value[j], p.value[j]) * (1 - e) : s[j] + (ends[i][j] - s[j]) * e;
            Set(i, v);
        }
    }

    /// <summary>
    /// Sets each member exactly to where this pass ends: the end value, or the start value when
    /// going back, punching or shaking.
    /// </summary>
    void SetExact(bool atEnd) {
        for (int i = 0; i < members.Length; i++)
            Set(i, atEnd && !config.props[i].shake && config.easeType != GoEaseType.Punch ? ends[i] : starts[i]);
    }

    void Set(int i, float[] v) {
        object value = v.Length == 1 ? v[0] : v.Length == 2 ? new Vector2(v[0], v[1]) : v.Length == 3 ? new Vector3(v[0], v[1], v[2])
            : (object) new Color(v[0], v[1], v[2], v[3]);
        if (members[i] is PropertyInfo pi)
            pi.SetValue(target, value);
        else
            ((FieldInfo) members[i]).SetValue(target, value);
    }

    static float[] ToFloats(object value) {
        switch (value) {
            case float f: return new[] { f };
            case Vector2 v2: return new[] { v2.x, v2.y };
            case Vector3 v3: return new[] { v3.x, v3.y, v3.z };
            default: Color c = (Color) value; return new[] { c.r, c.g, c.b, c.a };
        }
    }

    /// <summary>
    /// Penner's easing curves on 0..1; Punch starts and ends at 0, Spring overshoots and settles at 1.
    /// </summary>
    static float Ease(GoEaseType type, float t) {
        const float s = 1.70158f, s2 = s * 1.525f, tau = 2 * MathF.PI;
        switch (type) {
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return -t * (t - 2);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
            case GoEaseType.CubicIn: return t * t * t;
            case GoEaseType.CubicOut: return (t - 1) * (t - 1) * (t - 1) + 1;
            case GoEaseType.CubicInOut: return t < 0.5f ? 4 * t * t * t : 4 * (t - 1) * (t - 1) * (t - 1) + 1;
            case GoEaseType.SineIn: return 1 - MathF.Cos(t * MathF.PI / 2);
            case GoEaseType.SineOut: return MathF.Sin(t * MathF.PI / 2);
            case GoEaseType.SineInOut: return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
            case GoEaseType.BackIn: return t * t * ((s + 1) * t - s);
            case GoEaseType.BackOut: t -= 1; return t * t * ((s + 1) * t + s) + 1;
            case GoEaseType.BackInOut:
                t *= 2;
                if (t < 1)
                    return 0.5f * t * t * ((s2 + 1) * t - s2);
                t -= 2;
                return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
            case GoEaseType.ElasticIn:
                if (t <= 0 || t >= 1) return t;
                return -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1 - 0.075f) * tau / 0.3f);
            case GoEaseType.ElasticOut:
                if (t <= 0 || t >= 1) return t;
                return MathF.Pow(2, -10 * t) * MathF.Sin((t - 0.075f) * tau / 0.3f) + 1;
            case GoEaseType.ElasticInOut:
                if (t <= 0 || t >= 1) return t;
                t = 2 * t - 1;
                if (t < 0)
                    return -0.5f * MathF.Pow(2, 10 * t) * MathF.Sin((t - 0.1125f) * tau / 0.45f);
                return 0.5f * MathF.Pow(2, -10 * t) * MathF.Sin((t - 0.1125f) * tau / 0.45f) + 1;
            case GoEaseType.BounceIn: return 1 - Bounce(1 - t);
            case GoEaseType.BounceOut: return Bounce(t);
            case GoEaseType.BounceInOut: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
            case GoEaseType.Punch:
                if (t <= 0 || t >= 1) return 0;
                return MathF.Pow(2, -10 * t) * MathF.Sin(t * tau / 0.3f);
            case GoEaseType.Spring:
                return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1 - t, 2.2f) + t) * (1 + 1.2f * (1 - t));
            default: return t;
        }
    }

    static float Bounce(float t) {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

/// <summary>
/// Plays its tweens and delays one after another; each tween starts from where the chain finds it.
/// </summary>
public class GoTweenChain {
    readonly List<object> items = new List<object>();
    int index;
    float waited;

    public GoTweenChain append(GoTween tween) { items.Add(tween); return this; }
    public GoTweenChain appendDelay(float delay) { items.Add(delay); return this; }
    public void play() { Go.Add(this); }

    internal bool Advance(float dt) {
        while (index < items.Count) {
            if (items[index] is GoTween tween) {
                if (!tween.Advance(dt))
                    return false;
            } else {
                waited += dt;
                if (waited < (float) items[index])
                    return false;
                waited = 0;
            }
            // The next item begins in this same frame, so it starts where this one ended.
            index++;
            dt = 0;
        }
        return true;
    }
}
