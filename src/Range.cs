using System;
using UnityEngine;

/// <summary>
/// A float interval [Min, Max]. Instances from Get are pooled; hand them back with Return.
/// </summary>
[Serializable]
public class Range
{
    private static AlmostStack<Range> pool = new AlmostStack<Range>();

    public float Min;
    public float Max;

    public Range()
    {
    }

    public Range(float min, float max)
    {
        Min = min;
        Max = max;
    }

    /// <summary>
    /// Uniform in [Min, Max], both ends included.
    /// </summary>
    public float RandomValue
    {
        get { return UnityEngine.Random.Range(Min, Max); }
    }

    public float Clamp(float value)
    {
        return Mathf.Clamp(value, Min, Max);
    }

    public bool IsWithin(float value)
    {
        return value >= Min && value <= Max;
    }

    public void Return()
    {
        pool.Push(this);
    }

    public static Range Get(float min, float max)
    {
        if (pool.Count > 0)
        {
            Range range = pool.Pop();
            range.Min = min;
            range.Max = max;
            return range;
        }
        return new Range(min, max);
    }
}
