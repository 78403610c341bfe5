/*
 * Editor asset describing one world: level pools by difficulty, boss and ending levels, map
 * generation settings, per-region background sets and cutscenes. Weighted rolling picks unused
 * levels from a pool, and the background lookups map a region plus an index to a sprite. AllLevels
 * flattens every pool so a level can be found by id, and before saving the asset checks those ids
 * for duplicates. RoguliteLevel fills its own id from its scene on save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "RoguliteWorldData", menuName = "RoguliteWorld/WorldData")]
public class RoguliteWorldDefinition : ScriptableObject, ISerializationCallbackReceiver
{
    public string worldName;

    public List<RoguliteLevelUnlockable> bossLevels = new List<RoguliteLevelUnlockable>();

    [Header("Static level group")]
    public RoguliteLevel tileZeroLevel;

    [Header("Random level groups (hoover mouse for more info")]
    [Tooltip("Random picking")]
    public List<RoguliteLevel> EasyLevels = new List<RoguliteLevel>();
    [Tooltip("Random picking")]
    public List<RoguliteLevel> StandardLevels = new List<RoguliteLevel>();
    [Tooltip("Random picking")]
    public List<RoguliteLevel> HardLevels = new List<RoguliteLevel>();
    [Tooltip("Hard way positioning, random picking")]
    public List<RoguliteLevel> SpecialLevels = new List<RoguliteLevel>();
    [Tooltip("No random, taking one by one. Positioning on end of the maze")]
    public List<RoguliteLevel> EndingLevels = new List<RoguliteLevel>();

    public RoguliteMapSpecification mapSpecification;
    public RoguliteMapSpecification mapSpecificationRoguelite;
    [Header("Other options")]
    public List<MapGraphic> mapBacgroundsDef = new List<MapGraphic>();

    public List<LevelCutscene> WorldCutscenes = new List<LevelCutscene>();

    public List<EncounterWavesGeneratorBase> EncounterGenerators;

    public RoguliteLevel RollLevelSingleGuaranteed(List<RoguliteLevel> levelsCollection, List<RoguliteLevel> usedLevels)
    {
        // Except removes levels already used, so each call draws only fresh levels. Once every
        // level is used, the list is empty, maxVal is 0 and the method returns null.
        var tmpLevels = levelsCollection.Except(usedLevels).ToList();
        float maxVal = 0;
        for (int i = 0; i < tmpLevels.Count; i++)
        {
            maxVal += tmpLevels[i].Chance;
        }
        // Example: chances 0.5 and 0.3 give maxVal 0.8; a roll of 0.6 is above 0.5, drops to 0.1
        // and lands on the second level.
        float randVal = UnityEngine.Random.Range(0, maxVal);
        for (int i = 0; i < tmpLevels.Count; i++)
        {
            var lev = tmpLevels[i];
            if (randVal <= lev.Chance)
            {
                return lev;
            }
            randVal -= lev.Chance;
        }
        return null;
    }

    /// <summary>
    /// Returns an index from 0 to Count-1 into the first entry for that region, since integer
    /// Random.Range excludes the upper bound. INVALID or an unlisted region gives 0, and an
    /// unlisted region also logs an error.
    /// </summary>
    public int GetRandomBackgroundIDForType(RegionName levelClass)
    {
        if (levelClass == RegionName.INVALID)
        {
            return 0;
        }
        for (int i = 0; i < mapBacgroundsDef.Count; i++)
        {
            if (mapBacgroundsDef[i].levelClass == levelClass)
            {
                return UnityEngine.Random.Range(0, mapBacgroundsDef[i].backgrounds.Count);
            }
        }
        Debug.LogError("Background for tile not found " + levelClass);
        return 0;

    }

    /// <summary>
    /// Pairs with GetRandomBackgroundIDForType: the id indexes the first entry for the region, so
    /// it must be below that entry's sprite count.
    /// </summary>
    public Sprite GetBackground(RegionName levelClass, int backgroundId)
    {
        if (levelClass == RegionName.INVALID)
        {
            return null;
        }
        for (int i = 0; i < mapBacgroundsDef.Count; i++)
        {
            if (mapBacgroundsDef[i].levelClass == levelClass)
            {
                return mapBacgroundsDef[i].backgrounds[backgroundId];
            }
        }
        Debug.LogError("Background for tile not found " + levelClass);
        return null;

    }
    /// <summary>
    /// Builds a new list on every read, in the order tile zero, bosses, easy, standard, hard,
    /// special, ending.
    /// </summary>
    public List<RoguliteLevel> AllLevels
    {
        get
        {
            List<RoguliteLevel> levels = new List<RoguliteLevel>();
            levels.Add(tileZeroLevel);
            foreach (RoguliteLevelUnlockable lev in bossLevels)
            {
                levels.Add(lev);
            }
            levels.AddRange(EasyLevels);
            levels.AddRange(StandardLevels);
            levels.AddRange(HardLevels);
            levels.AddRange(SpecialLevels);
            levels.AddRange(EndingLevels);
            return levels;
        }
    }

    /// <summary>
    /// Linear search over a freshly built AllLevels that returns the first level with that id, or
    /// null.
    /// </summary>
    public RoguliteLevel GetRoguliteLevel(string levelId)
    {
        foreach (var r in AllLevels)
        {
            if (r.LevelId == levelId)
            {
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs when Unity serializes the asset. An id shared by two levels is only logged, and
    /// GetRoguliteLevel then returns whichever comes first in AllLevels.
    /// </summary>
    public void OnBeforeSerialize()
    {
        List<string> tmpLevels = AllLevels.Select(o => o.LevelId).ToList();
        var set = new HashSet<string>(tmpLevels);
        if (tmpLevels.Count != set.Count)
        {
            Debug.LogError("There is an error in map. LevelIds with same name");
        }
    }

    public void OnAfterDeserialize()
    {

    }
}

/// <summary>
/// One playable map tile: its scene, region, icon, roll weight, cutscenes, optional door to another
/// map and the story status added on entry.
/// </summary>
[Serializable]
public class RoguliteLevel : ISerializationCallbackReceiver
{
    public string LevelId;
    public SceneField startingLevel;
    public RegionName levelClass;
    public GameObject icon;
    //NOT SERIALIZED
    public LevelCutscene cutsceneBeforeEnter
    {
        // Returns the first cutscene with BeforeLevel timing, or null if there is none;
        // cutsceneAfterLevel does the same for AfterLevel.
        get
        {
            for (int i = 0; i < cutscenes.Length; i++)
            {
                if (cutscenes[i].cutsceneTiming == CutsceneTiming.BeforeLevel)
                {
                    return cutscenes[i];
                }
            }
            return null;
        }
    }
    //NOT SERIALIZED
    public LevelCutscene cutsceneAfterLevel
    {
        get
        {
            for (int i = 0; i < cutscenes.Length; i++)
            {
                if (cutscenes[i].cutsceneTiming == CutsceneTiming.AfterLevel)
                {
                    return cutscenes[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Weight relative to the other unused levels in the same pool during
    /// RollLevelSingleGuaranteed; a pool holding one unused level with 0.5 still always returns it.
    /// </summary>
    [Range(0, 1)]
    public float Chance = 0.5f;

    public LevelCutscene[] cutscenes = new LevelCutscene[] { };

    public MapTeleport doorBetweenWorlds;
    public bool autoUnlockable;

    public void OnAfterDeserialize()
    {

    }

    /// <summary>
    /// Creates levelID in editor
    /// </summary>
    public void OnBeforeSerialize()
    {
        // Fills LevelId only while it is empty, so an id once set stays fixed even if the scene or
        // door changes later. Example: scene "Forest" with a door targeting "North" gets
        // "Forest_North".
        if (string.IsNullOrEmpty(LevelId))
        {
            LevelId = startingLevel;
            //add teleport access to level ID when it is doors
            if (doorBetweenWorlds != null)
                if (!string.IsNullOrEmpty(doorBetweenWorlds.targetMapName))
                    LevelId += "_" + doorBetweenWorlds.targetMapName;
        }
    }

    public StoryStatus storyToAddAfterEnter;

}

/// <summary>
/// The type stored in bossLevels, adding the story status granted on unlock and the statuses
/// required before unlocking.
/// </summary>
[Serializable]
public class RoguliteLevelUnlockable : RoguliteLevel
{
    public StoryStatus storyToAddAfterUnlock;
    public List<StoryStatus> requiredStoryToUnlock = new List<StoryStatus>();
}

[Serializable]
public class MapTeleport
{
    public bool ThisIsDoors;
    public string targetMapName = string.Empty;
    public string targetFieldName = string.Empty;
}

[Serializable]
public class RoguliteMapSpecification
{
    [Range(0, 1)]
    public float ConnectToExistedPoint;
    [Range(0, 1)]
    public float DoubleRoad;
    [Range(0, 1)]
    public float TrippleRoad;
    //Proportions for generation quick and rogulite levels
    public int EasyLevels;
    public int StandardLevels;
    public int HardLevels;
    public int SpecialLevels;
    /// <summary>
    /// Example: 3 easy, 4 standard, 2 hard and 1 special give 10.
    /// </summary>
    public int NumberOfLevels
    {
        get
        {
            return EasyLevels + StandardLevels + HardLevels + SpecialLevels;
        }
    }
    public Sprite mapBackground;
}

[Serializable]
public class MapGraphic
{
    public RegionName levelClass;
    public List<Sprite> backgrounds;

    public Sprite RandomBackground
    {
        get
        {
            return backgrounds.PickRandom();
        }
    }
}
