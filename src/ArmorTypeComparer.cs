/*
 * Equality comparer for ArmorType: values are equal under ==, and each hashes to its int
 * conversion.
 */
using System.Collections.Generic;

public struct ArmorTypeComparer : IEqualityComparer<ArmorType>
{
    #region IEqualityComparer implementation        
    public bool Equals(ArmorType x, ArmorType y)
    {
        return x == y;
    }        

    public int GetHashCode(ArmorType obj)
    {
        return (int)obj;
    }
    #endregion
}
