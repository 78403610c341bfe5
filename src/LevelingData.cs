/*
 * Per-level progression data stored in a ScriptableObject asset. Each LevelDefinition holds the
 * experience threshold, stat bonuses and attachment changes for one level, and LevelingData
 * exposes the list by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelDefinition
{
    public int ExpToGainNextLevel;

    public int BonusAtk;
    public int BonusDef;
    public int BonusHP;
    public int BonusStamina;
    /// <summary>
    /// Values saved under the old name BonusLuck still load into BonusSpirit.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("BonusLuck")]
    public int BonusSpirit;

    public List<AttachmentChangeDefinition> OnLevelGained = new List<AttachmentChangeDefinition>();

    public int GetExpNeededToGainNextLevel(int players, float scale)
    {
        // The threshold is split evenly across players, then scaled and rounded up: 100 exp with 3
        // players and scale 1 gives 33.33, so 34.
        float expBase = 1f / players * ExpToGainNextLevel * scale;
        return Mathf.CeilToInt(expBase);
    }
}

[Serializable]
public class AttachmentChangeDefinition
{
    public string SlotName;

    public string AttachmentName;

    public AttachmentChngeAction Action;
}

[CreateAssetMenu(fileName = "NewLevelingData", menuName = "Viking Definitions/Leveling Data")]
public class LevelingData : ScriptableObject
{
    [SerializeField]
    private List<LevelDefinition> Levels = new List<LevelDefinition>();

    public LevelDefinition this[int i]
    {
        get { return Levels[i]; }
    }

    public int Count
    {
        get { return Levels.Count; }
    }

    public int MaxLevel
    {
        // This is the highest valid index, so an empty list gives -1.
        get { return Levels.Count - 1; }
    }

}
