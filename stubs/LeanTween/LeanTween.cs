// Stand-in for LeanTween: tweens of position, scale, rotation, colour and values, run each frame by a
// runner object (as LeanTween's own), with easing, update and completion callbacks, and cancel.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every name parses, but Easing gives punch, easeShake and animationCurve no curve of their own,
/// so they fall to its linear default, while LeanTween plays punch and easeShake on built-in
/// curves.
/// </summary>
public enum LeanTweenType
{
    notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
    easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint, easeInSine,
    easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInCirc, easeOutCirc, easeInOutCirc,
    easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic,
    easeOutElastic, easeInOutElastic, easeSpring, easeShake, punch, once, clamp, pingPong, animationCurve
}

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, MoveCanvas, MovePath, MovePathLocal, Scale, Rotate, RotateLocal, Color, UIColor, TextColor, Float, Vector, ColorValue }

    private static int _nextId;

    internal Kind kind;
    internal GameObject target;
    internal Component uiTarget;
    internal float duration;
    internal float passed;
    internal bool started;
    internal bool hasFrom;
    internal bool useUnscaled;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Vector3 from;
    internal Vector3 to;
    internal Color fromColor;
    internal Color toColor;
    internal Vector3[] path;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Vector3> onUpdateVector;
    internal Action<Color> onUpdateColor;

    /// <summary>
    /// A plain counter from one, so ids are never reused in a run; LeanTween builds uniqueId from
    /// the tween's slot and a reuse counter.
    /// </summary>
    public int uniqueId { get; } = ++_nextId;
    public int id => uniqueId;

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnscaledTime)
    {
        useUnscaled = useUnscaledTime;
        return this;
    }

    public LTDescr setFrom(Vector3 fromValue)
    {
        from = fromValue;
        hasFrom = true;
        return this;
    }

    public LTDescr setOnComplete(Action onCompleteAction)
    {
        onComplete = onCompleteAction;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Vector3> onUpdate)
    {
        onUpdateVector = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    /// <summary>Advances the tween; true when it has finished.</summary>
    internal bool Step(float dt)
    {
        if (target == null)
        {
            return true;
        }
        if (!started)
        {
            started = true;
            if (!hasFrom)
            {
                CaptureFrom();
            }
        }
        passed += dt;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(passed / duration);
        Apply(Easing.Evaluate(ease, t));
        if (t >= 1)
        {
            onComplete?.Invoke();
            return true;
        }
        return false;
    }

    private void CaptureFrom()
    {
        var tr = target.transform;
        switch (kind)
        {
            case Kind.Move: from = tr.position; break;
            case Kind.MoveLocal: from = tr.localPosition; break;
            case Kind.MoveCanvas: from = ((RectTransform)tr).anchoredPosition; break;
            case Kind.Scale: from = tr.localScale; break;
            case Kind.Rotate: from = tr.eulerAngles; break;
            case Kind.RotateLocal: from = tr.localEulerAngles; break;
            // For a GameObject without a SpriteRenderer this reads and writes a UI Graphic, and
            // otherwise starts from white and changes nothing; LeanTween tweens the renderer's
            // material colour in that case.
            case Kind.Color: fromColor = SpriteColor; break;
            case Kind.UIColor:
            case Kind.TextColor: fromColor = ((Graphic)uiTarget).color; break;
        }
    }

    /// <summary>The colour of the target's sprite, or else of its UI graphic.</summary>
    private Color SpriteColor
    {
        get
        {
            var sprite = target.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                return sprite.color;
            }
            var graphic = target.GetComponent<Graphic>();
            return graphic != null ? graphic.color : Color.white;
        }
        set
        {
            var sprite = target.GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = value;
            }
            else if (target.GetComponent<Graphic>() != null)
            {
                target.GetComponent<Graphic>().color = value;
            }
        }
    }

    private void Apply(float e)
    {
        var tr = target.transform;
        var v = Vector3.LerpUnclamped(from, to, e);
        var c = new Color(fromColor.r + (toColor.r - fromColor.r) * e, fromColor.g + (toColor.g - fromColor.g) * e,
            fromColor.b + (toColor.b - fromColor.b) * e, fromColor.a + (toColor.a - fromColor.a) * e);
        switch (kind)
        {
            case Kind.Move: tr.position = v; break;
            case Kind.MoveLocal: tr.localPosition = v; break;
            case Kind.MoveCanvas: ((RectTransform)tr).anchoredPosition = v; break;
            case Kind.MovePath: tr.position = PathPoint(e); break;
            case Kind.MovePathLocal: tr.localPosition = PathPoint(e); break;
            case Kind.Scale: tr.localScale = v; break;
            case Kind.Rotate: tr.eulerAngles = v; break;
            case Kind.RotateLocal: tr.localEulerAngles = v; break;
            case Kind.Color: SpriteColor = c; break;
            case Kind.UIColor:
            case Kind.TextColor: ((Graphic)uiTarget).color = c; break;
            case Kind.Float: onUpdateFloat?.Invoke(from.x + (to.x - from.x) * e); return;
            case Kind.Vector: onUpdateVector?.Invoke(v); return;
            case Kind.ColorValue: onUpdateColor?.Invoke(c); return;
        }
        onUpdateFloat?.Invoke(e);
    }

    /// <summary>A point on the Bezier path: groups of four points (start, control, control, end), in LeanTween's order.</summary>
    private Vector3 PathPoint(float e)
    {
        // Each group of four points gets an equal share of the tween whatever its length, and
        // within a group the point moves by the Bezier parameter, not by distance; LeanTween's
        // Bezier path spaces motion by arc length.
        int segments = path.Length / 4;
        float scaled = Mathf.Clamp01(e) * segments;
        int s = Math.Min((int)scaled, segments - 1);
        float t = scaled - s;
        Vector3 a = path[s * 4], b = path[s * 4 + 2], c = path[s * 4 + 1], d = path[s * 4 + 3];
        float u = 1 - t;
        return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> _tweens = new List<LTDescr>();
    private static LeanTweenRunner _runner;

    private static LTDescr Add(LTDescr d)
    {
        if (_runner == null)
        {
            var go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<LeanTweenRunner>();
            _tweens.Clear();
        }
        _tweens.Add(d);
        return d;
    }

    private static LTDescr Tween(LTDescr.Kind kind, GameObject target, Vector3 to, float time)
    {
        return Add(new LTDescr { kind = kind, target = target, to = to, duration = time });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) => Tween(LTDescr.Kind.Move, gameObject, to, time);
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => Tween(LTDescr.Kind.MoveLocal, gameObject, to, time);
    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time) => Tween(LTDescr.Kind.MoveCanvas, rectTransform.gameObject, to, time);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Tween(LTDescr.Kind.Scale, gameObject, to, time);
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) => Tween(LTDescr.Kind.Rotate, gameObject, to, time);
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => Tween(LTDescr.Kind.RotateLocal, gameObject, to, time);

    public static LTDescr move(GameObject gameObject, Vector3[] path, float time)
    {
        var d = Tween(LTDescr.Kind.MovePath, gameObject, path[path.Length - 1], time);
        d.path = path;
        return d;
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3[] path, float time)
    {
        var d = Tween(LTDescr.Kind.MovePathLocal, gameObject, path[path.Length - 1], time);
        d.path = path;
        return d;
    }

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Color, target = gameObject, toColor = to, duration = time });
    }

    public static LTDescr color(RectTransform rectTransform, Color to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.UIColor, target = rectTransform.gameObject, uiTarget = rectTransform.GetComponent<Image>(), toColor = to, duration = time });
    }

    public static LTDescr textColor(RectTransform rectTransform, Color to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.TextColor, target = rectTransform.gameObject, uiTarget = rectTransform.GetComponent<Text>(), toColor = to, duration = time });
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Float, target = gameObject, from = new Vector3(from, 0), to = new Vector3(to, 0), hasFrom = true, duration = time, onUpdateFloat = callOnUpdate });
    }

    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.Vector, target = gameObject, from = from, to = to, hasFrom = true, duration = time });
    }

    public static LTDescr valueNoSpriteRenderer(GameObject gameObject, Color from, Color to, float time)
    {
        return Add(new LTDescr { kind = LTDescr.Kind.ColorValue, target = gameObject, fromColor = from, toColor = to, hasFrom = true, duration = time });
    }

    public static void cancel(GameObject gameObject, int uniqueId, bool callOnComplete)
    {
        foreach (var d in _tweens.ToArray())
        {
            if (d.uniqueId == uniqueId && d.target == gameObject)
            {
                _tweens.Remove(d);
                if (callOnComplete)
                {
                    d.onComplete?.Invoke();
                }
            }
        }
    }

    /// <summary>Draws a Bezier segment as an editor gizmo; there is no editor here.</summary>
    public static void drawBezierPath(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float arrowSize)
    {
    }

    internal static void Update()
    {
        foreach (var d in _tweens.ToArray())
        {
            if (!_tweens.Contains(d))
            {
                continue;
            }
            if (d.Step(d.useUnscaled ? Time.unscaledDeltaTime : Time.deltaTime))
            {
                _tweens.Remove(d);
            }
        }
    }
}

public class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Update();
    }
}

internal static class Easing
{
    public static float Evaluate(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1 - Mathf.Pow(1 - t, 3);
            case LeanTweenType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
            case LeanTweenType.easeInQuart: return Mathf.Pow(t, 4);
            case LeanTweenType.easeOutQuart: return 1 - Mathf.Pow(1 - t, 4);
            case LeanTweenType.easeInOutQuart: return t < 0.5f ? 8 * Mathf.Pow(t, 4) : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
            case LeanTweenType.easeInQuint: return Mathf.Pow(t, 5);
            case LeanTweenType.easeOutQuint: return 1 - Mathf.Pow(1 - t, 5);
            case LeanTweenType.easeInOutQuint: return t < 0.5f ? 16 * Mathf.Pow(t, 5) : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
            case LeanTweenType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
            case LeanTweenType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case LeanTweenType.easeInOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
            case LeanTweenType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
            case LeanTweenType.easeInOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
            case LeanTweenType.easeInBack: return (s + 1) * t * t * t - s * t * t;
            case LeanTweenType.easeOutBack: return 1 + (s + 1) * Mathf.Pow(t - 1, 3) + s * Mathf.Pow(t - 1, 2);
            case LeanTweenType.easeInOutBack:
                return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((s * 1.525f + 1) * 2 * t - s * 1.525f) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((s * 1.525f + 1) * (t * 2 - 2) + s * 1.525f) + 2) / 2;
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1 - Bounce(1 - t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
            case LeanTweenType.easeInElastic: return t <= 0 ? 0 : t >= 1 ? 1 : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * (2 * Mathf.PI / 3));
            case LeanTweenType.easeOutElastic:
            // easeSpring reuses the ease-out elastic curve here; LeanTween has its own spring
            // function, so overshoot and settling differ.
            case LeanTweenType.easeSpring: return t <= 0 ? 0 : t >= 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
            case LeanTweenType.easeInOutElastic:
                return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * (2 * Mathf.PI / 4.5f))) / 2
                    : Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * (2 * Mathf.PI / 4.5f)) / 2 + 1;
            default: return t;
        }
    }

    private static float Bounce(float t)
    {
        const float n1 = 7.5625f, d1 = 2.75f;
        if (t < 1 / d1) return n1 * t * t;
        if (t < 2 / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
        if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
        return n1 * (t -= 2.625f / d1) * t + 0.984375f;
    }
}
