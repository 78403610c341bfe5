/*
 * Time windows, and pooled clocks that test elapsed time against them. StartCounting hands out a
 * TimeRangeClock from a shared static pool. The caller advances the clock with Update and calls
 * Return when finished, after which the pool may hand it to another caller.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeRange
{
    public float Min;
    public float Max;

    public TimeRangeClock StartCounting()
    {
        return TimeRangeClock.Get(this);
    }

    public bool CheckHit(float time)
    {
        // Negative bounds mean unbounded. With both negative the check always hits, and with only
        // Max negative it hits from Min on. Otherwise the window is inclusive: Min 1 and Max 3 hit
        // at both 1 and 3.
        if (Min < 0 && Max < 0) return true;
        if (Max < 0 && time >= Min) return true;
        return time >= Min && time <= Max;
    }
}

public class TimeRangeClock
{
    private static AlmostStack<TimeRangeClock> pool = new AlmostStack<TimeRangeClock>();

    private TimeRange TimeRange;
    private float _counter;

    public TimeRangeClock(TimeRange timeRange)
    {
        TimeRange = timeRange;
        _counter = 0;
    }

    public void Init(TimeRange timeRange)
    {
        this.TimeRange = timeRange;
        _counter = 0f;
    }

    public void Update(float deltaTime)
    {
        _counter += deltaTime;
    }

    public void Override(float time)
    {
        _counter = time;
    }

    public bool CheckTimeRange()
    {
        return TimeRange.CheckHit(_counter);
    }
     
    public bool CheckTimeRange(float adjustment)
    {
        // Tests a shifted time without changing the counter.
        return TimeRange.CheckHit(_counter + adjustment);
    }

    public void Return()
    {
        pool.Push(this);
    }


    public static TimeRangeClock Get(TimeRange timeRange)
    {
        if (pool.Count > 0)
        {
            TimeRangeClock timeRangeClock = pool.Pop();
            timeRangeClock.Init(timeRange);
            return timeRangeClock;
        }
        return new TimeRangeClock(timeRange);
    }
}
