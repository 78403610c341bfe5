using UnityEngine;

/// <summary>
/// Base of the assets that generate a level's encounter waves; a world definition lists them.
/// </summary>
public abstract class EncounterWavesGeneratorBase : ScriptableObject
{
}
