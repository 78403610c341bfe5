/*
 * Asset holding a list of effect definition assets, with index access, random picks and lookup by
 * pool name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(fileName = "NewEffectCollectionDefinition")]
public class EffectDefinitionCollection : ScriptableObject
{
    [SerializeField]
    private List<EffectDefinitionObject> Effects = new List<EffectDefinitionObject>();

    public EffectDefinitionObject this[int i] => Effects[i];
    public int Count => Effects.Count;

    public EffectDefinitionObject GetRandom()
    {
        return Effects.RandomElement();
    }

    /// <summary>
    /// Returns the first entry whose EffectPoolName equals name, skipping null entries, or null
    /// when nothing matches.
    /// </summary>
    public EffectDefinitionObject GetCardByName(string name)
    {

        for (int i = 0; i < Effects.Count; i++)
        {
            if (Effects[i] == null)
                continue;

            if (Effects[i].Effect.EffectPoolName == name)
                return Effects[i];
        }

        return null;
    }
}
