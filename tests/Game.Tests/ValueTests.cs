/*
 * Checks FloatOptionalRange, which reads as a float through conversion in three modes: a fixed
 * value, a random draw from a range, and a curve that steps on each read. It also checks
 * TimeRange, whose counter reports whether the accumulated time falls between Min and Max.
 */
using UnityEngine;
using Xunit;

public class ValueTests : GameTest
{
    [Fact]
    public void FloatOptionalRangeReadsAFixedValue()
    {
        // A float converts in directly, IsDelay is true for the fixed value, and a null converts
        // to 0.
        FloatOptionalRange value = 2.5f;

        Assert.Equal(2.5f, (float)value);
        Assert.True(value.IsDelay());
        Assert.Equal(0f, (float)(FloatOptionalRange)null);
    }

    [Fact]
    public void FloatOptionalRangeDrawsFromItsRange()
    {
        var value = new FloatOptionalRange { UseRange = true, RangeValue = new Range(1, 2) };

        for (int i = 0; i < 20; i++)
        {
            // Each conversion draws again, so the loop checks twenty separate draws against the
            // range 1 to 2.
            float drawn = value;
            Assert.InRange(drawn, 1f, 2f);
        }
    }

    [Fact]
    public void FloatOptionalRangeStepsAlongItsCurveAndStopsAtTheLastKey()
    {
        var value = new FloatOptionalRange
        {
            UseCurve = true,
            Curve = AnimationCurve.Linear(0, 0, 1, 10),
            CurveStepEachUse = 0.5f,
        };

        // Each read takes the curve at the current position and then steps 0.5. The positions 0,
        // 0.5, 1 and then 1 again, once capped at the last key, give 0, 5, 10, 10.
        Assert.Equal(new[] { 0f, 5f, 10f, 10f }, new float[] { value, value, value, value });
    }

    [Fact]
    public void TimeRangeHitsInsideItsWindowAndMissesOutside()
    {
        var window = new TimeRange { Min = 0.2f, Max = 0.5f };
        var clock = window.StartCounting();

        // Update adds to the total: 0.1 is before 0.2, 0.3 is inside the window, and 0.6 is past
        // 0.5.
        clock.Update(0.1f);
        Assert.False(clock.CheckTimeRange());
        clock.Update(0.2f);
        Assert.True(clock.CheckTimeRange());
        clock.Update(0.3f);
        Assert.False(clock.CheckTimeRange());
        // With Max at -1 there is no upper bound, so 9 seconds still hits.
        Assert.True(new TimeRange { Min = 0.2f, Max = -1 }.CheckHit(9f));
        clock.Return();
    }
}
