/*
 * Serializable settings for one effect: what triggers it, its chance, and a value that scales with
 * player spirit, viking level and an argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;

[Serializable]
public class EffectDefinition
{
    public EffectTriggerType EffectTriggerType;

    public List<ActorEvents> ActorEvent;

    public List<ValkyrieEvents> ValkyrieEvents;

    public string EffectPoolName;

    [UnityEngine.Range(0, 1)] 
    public float Chance;

    public float SpiritChanceRatio;

    public float Value;

    public float SpiritValueRatio;

    public float VikingLevelValueRatio;

    public float ArgumentValueRatio;

    [FormerlySerializedAs("OnlyLiving")] 
    public bool IgnoreDestructibles;

    public Range Interval;

    public MideRel.Stats Stats;

    public bool PersistsBetweenScenes;

    /// <summary>
    /// With no profile only the base chance is used. For example, Chance 0.2 with SpiritChanceRatio
    /// 0.01 and spirit 10 gives 0.3, and the result is not clamped here.
    /// </summary>
    public float GetChance(MideRel.PlayerProfile profile)
    {
        if (profile == null)
            return Chance;
        return Chance + SpiritChanceRatio * profile.stats.spirit;
    }

    /// <summary>
    /// For example, Value 5, SpiritValueRatio 1, spirit 2, viking level 3 with ratio 2 and argument
    /// 0 gives 5+2+6=13. A null level drops that term, and a null profile counts as spirit 0.
    /// </summary>
    public float GetValue(MideRel.PlayerProfile profile, int? vikingLevel = null, float argument = 0.0f)
    {
        var spirit = 0;
        if (profile != null)
            spirit = profile.stats.spirit;

        if (vikingLevel != null)
            return Value + SpiritValueRatio * spirit + vikingLevel.Value * VikingLevelValueRatio + argument * ArgumentValueRatio;
        return Value + SpiritValueRatio * spirit + argument * ArgumentValueRatio;
    }
}
