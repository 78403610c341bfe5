/*
 * Stores an experience value per region in a serialized list. GetExp returns the first matching
 * value, or 0 when the region is absent, and SetData updates the first match or appends a new
 * pair.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName ="NeRegionExpata")]
public class RegionExpData : ScriptableObject {

    public List<RegionExp> Data;

    public int GetExp(RegionName region)
    {
        var exp = Data.Find(r => r.RegionName == region);

        if (exp == null)
        {
            return 0;
        }

        return exp.Exp;
    }

    public void SetData(RegionName region, int value)
    {
        var exp = Data.Find(r => r.RegionName == region);

        if(exp == null)
        {
            Data.Add(new RegionExp() { RegionName = region, Exp = value });
        }
        else
        {
            exp.Exp = value;
        }
    }
}

[System.Serializable]
public class RegionExp
{
    public RegionName RegionName;
    public int Exp;
}
