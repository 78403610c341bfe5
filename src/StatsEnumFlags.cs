/*
 * Marker attributes for the Unity inspector; EnumFlagAttribute optionally stores an enum name.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string enumName;
    public EnumFlagAttribute() { }
    public EnumFlagAttribute(string name) { enumName = name; }
}

public class ActorStatisticsAttribute : PropertyAttribute { }
