/*
 * Bit-flag helpers for enums. The typed checks route to one integer test. The generic setters
 * convert values to a 64-bit integer, apply the bit operation and convert the result back to the
 * enum type.
 */
using System;
using System.Collections.Generic;

public static class EnumExtensions
{
    public static bool IsFlagSet(this WalkState value, WalkState flag)
    {
        return IsFlagSet((int) value, (int) flag);
    }

    public static bool IsFlagSet(this WalkMode value, WalkMode flag)
    {
        return IsFlagSet((int) value, (int) flag);
    }
    public static bool IsFlagSet(this ActorState value, ActorState flag)
    {
        return IsFlagSet((int) value, (int) flag);
    }

    public static bool IsFlagSet(this ActorType value, ActorType flag)
    {
        return IsFlagSet((int) value, (int) flag);
    }
    
    /// <summary>
    /// A zero flag counts as set for any value. Otherwise the test passes when any bit overlaps,
    /// not all of them, so value 0b0110 with flag 0b0011 returns true.
    /// </summary>
    public static bool IsFlagSet(this int value, int flag)
    {
        if (flag == 0)
        {
            return true;
        }
        else if (value == 0)
        {
            return false;
        }
        return (value & flag) != 0;
    }

    public static T SetFlags<T>(this T value, T flags, bool on)
        where T : struct, IConvertible
    {
        long lValue = Convert.ToInt64(value);
        long lFlag = Convert.ToInt64(flags);
        if (on)
        {
            lValue |= lFlag;
        }
        else
        {
            // Clears only the given bits: value 0b0111 with flags 0b0101 leaves 0b0010.
            lValue &= (~lFlag);
        }

        return (T)Enum.ToObject(typeof(T), lValue);
    }

    public static T SetFlags<T>(this T value, T flags)
        where T : struct, IConvertible
    {
        return value.SetFlags(flags, true);
    }

    public static T ClearFlags<T>(this T value, T flags)
        where T : struct, IConvertible
    {
        return value.SetFlags(flags, false);
    }

    public static T CombineFlags<T>(this IEnumerable<T> flags)
        where T : struct, IConvertible
    {
        // An empty sequence yields the enum value for 0.
        long lValue = 0;
        foreach (T flag in flags)
        {
            long lFlag = Convert.ToInt64(flag);
            lValue |= lFlag;
        }

        return (T)Enum.ToObject(typeof(T), lValue);
    }
}
