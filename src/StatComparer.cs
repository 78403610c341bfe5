/*
 * Equality comparer for Stat: values are equal under ==, and each hashes to its int conversion.
 */
using System.Collections.Generic;
public struct StatComparer : IEqualityComparer<Stat>
{
    #region IEqualityComparer implementation        
    public bool Equals(Stat x, Stat y)
    {
        return x == y;
    }        

    public int GetHashCode(Stat obj)
    {
        return (int)obj;
    }
    #endregion
}
