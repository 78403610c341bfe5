/*
 * Compares ValkyrieEvents with == and hashes them by numeric value for hashed collections.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ValkyrieEventsComparer : IEqualityComparer<ValkyrieEvents>
{
    public bool Equals(ValkyrieEvents x, ValkyrieEvents y)
    {
        return x == y;
    }

    public int GetHashCode(ValkyrieEvents obj)
    {
        return (int)obj;
    }
}
