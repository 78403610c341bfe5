/*
 * Inspector-editable float that, when converted, yields a fixed value, a value from a Range, or
 * successive samples of an AnimationCurve; IsDelay answers from FloatType alone.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatOptionalRange
{
    public FloatType FloatType;
    public float Value;
    public Range RangeValue = new Range();
    public bool UseRange;
    public bool UseCurve;
    public AnimationCurve Curve;
    public float CurveStepEachUse;
    public float CurveStartTime;
    private float _t;
    private bool _first = true;

    public bool IsDelay()
    {
        switch (FloatType)
        {
            case FloatType.Value:
                if (Value > 0)
                    return true;
                break;
            case FloatType.Range:
                return true;
            case FloatType.Curve:
            return true;
        }
        return false;
    }

    public static implicit operator float(FloatOptionalRange range)
    {
        if (range == null)
        {
            return 0;
        }

        // UseRange takes precedence over UseCurve; with neither set, Value is returned.
        if (range.UseRange)
        {
            return range.RangeValue.RandomValue;
        }
        if (range.UseCurve)
        {
            // The first read starts at CurveStartTime; each read then steps by CurveStepEachUse
            // and clamps between 0 and the last key's time, so start 0, step 0.5 and a last key at
            // 1 evaluate at 0, 0.5, 1, 1 and so on.
            if (range._first)
            {
                range._t = range.CurveStartTime;
                range._first = false;
            }
            var val = range.Curve.Evaluate(range._t);
            range._t += range.CurveStepEachUse;
            var keys = range.Curve.keys;
            range._t = Mathf.Clamp(range._t, 0, keys[keys.Length - 1].time);
            return val;
        }
        return range.Value;
    }

    /// <summary>
    /// Builds a new instance, so assigning a float replaces any range or curve settings.
    /// </summary>
    public static implicit operator FloatOptionalRange(float val)
    {
        return new FloatOptionalRange()
        {
            Value = val,
            UseRange = false,
        };
    }
}
