/*
 * Keeps resistance values per damage type and looks one up by linear scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DamageResistance
{
    public DamageType DamageType;
    [Range(0,1)]
    public float Resistance;
}

[System.Serializable]
public class Resistances
{
    public List<DamageResistance> DamageResistances = new List<DamageResistance>();

    /// <summary>
    /// The first matching entry wins, so later duplicates are ignored; with no match, resistance is
    /// 0 and the result is false.
    /// </summary>
    public bool IsResistant(DamageType t,out float resistance)
    {
        for (int i = 0; i < DamageResistances.Count; i++)
        {
            DamageResistance dr = DamageResistances[i];
            if(t == dr.DamageType)
            {
                resistance = dr.Resistance;
                return true;
            }
        }
        resistance = 0;
        return false;
    }
}
