/*
 * Times a combo step against its time range and reuses instances through a static pool. Get either
 * pops an instance and re-runs Init or constructs a new one, and both paths start a fresh
 * TimeRangeClock. Return releases that clock and pushes the instance back.
 */
using Spine;
using UnityEngine;

public class ComboStepClock
{
    public ComboStepClock(ComboStep step, int comboIndex)
    {
        Step = step;
        ComboIndex = comboIndex;
        Clock = Step.TimeRange.StartCounting();
    }

    private TimeRangeClock Clock;

    public ComboStep Step { get; private set; }
    public int ComboIndex { get; private set; }

    public void Init(ComboStep step, int comboIndex)
    {
        Step = step;
        ComboIndex = comboIndex;
        Clock = Step.TimeRange.StartCounting();
    }

    public void Update(float deltaTime, TrackEntry currentAnimation = null)
    {
        // When the playing track is this step's animation, the clock takes the animation's own
        // time instead of adding frame deltas, so it stays in step with playback.
        if (currentAnimation != null && currentAnimation.Animation == Step.Animation)
        {
            Clock.Override(currentAnimation.Time);
        }
        else
        {
            Clock.Update(deltaTime);
        }
    }

    public bool IsTimeRangeHit()
    {
        return Clock.CheckTimeRange();
    }

    public bool IsTimeRangeHit(float adjustment)
    {
        return Clock.CheckTimeRange(adjustment);
    }

    /// <summary>
    /// After this call the instance belongs to the pool, and a later Get may hand it out again, so
    /// callers must drop their reference.
    /// </summary>
    public void Return()
    {
        Clock.Return();
        pool.Push(this);
    }

    /// <summary>
    /// Static, so one pool is shared by every ComboStepClock.
    /// </summary>
    static AlmostStack<ComboStepClock> pool = new AlmostStack<ComboStepClock>();

    public static ComboStepClock Get(ComboStep step, int comboIndex)
    {
        if (pool.Count > 0)
        {
            var clock = pool.Pop();
            clock.Init(step, comboIndex);
            return clock;
        }
        else
        {
            return new ComboStepClock(step, comboIndex);
        }
    }
}
