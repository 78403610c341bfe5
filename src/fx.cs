using System.Collections.Generic;

/// <summary>
/// A value tuple of three fields with value equality and a combined hash, used to hash event arguments.
/// </summary>
public struct fx<T1, T2, T3>
{
    public readonly T1 Item1;
    public readonly T2 Item2;
    public readonly T3 Item3;

    public fx(T1 item1, T2 item2, T3 item3)
    {
        Item1 = item1;
        Item2 = item2;
        Item3 = item3;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 17;
            hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(Item1);
            hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(Item2);
            hash = hash * 31 + EqualityComparer<T3>.Default.GetHashCode(Item3);
            return hash;
        }
    }
}
