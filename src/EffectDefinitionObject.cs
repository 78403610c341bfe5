/*
 * Asset wrapper so one EffectDefinition can be created and referenced as its own asset.
 */
using System;
using UnityEngine;
[Serializable]
[CreateAssetMenu(fileName = "NewEffectDefinition")]
public class EffectDefinitionObject : ScriptableObject
{
    public EffectDefinition Effect;
}
