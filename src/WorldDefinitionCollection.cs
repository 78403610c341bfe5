/*
 * Asset listing every world definition. It finds a world by name and collects all scenes the
 * worlds reference, both level scenes and cutscene scenes. GetScenes does the collecting, and
 * ValidateSceneField and GetAllLevels each walk its result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "WorldCollection", menuName = "RoguliteWorld/World Collection", order = 1)]
public class WorldDefinitionCollection : ScriptableObject
{
    public List<RoguliteWorldDefinition> worldDefinitions;

    /// <summary>
    /// Calls Validate on every collected scene; the return value is false in every case.
    /// </summary>
    public bool ValidateSceneField()
    {
        foreach (var scene in GetScenes())
        {
            scene.Validate();
        }

        return false;
    }

    /// <summary>
    /// Includes cutscene scenes and keeps duplicates: one name per collected entry, in GetScenes
    /// order.
    /// </summary>
    public List<string> GetAllLevels()
    {
        List<string> list = new List<string>();
        foreach (var scene in GetScenes())
        {
            list.Add(scene.SceneName);
        }

        return list;
    }

    /// <summary>
    /// Returns the first definition whose worldName matches exactly; no match logs an error and
    /// returns null.
    /// </summary>
    public RoguliteWorldDefinition LoadWorldDef(string name)
    {
        foreach (var wd in this.worldDefinitions)
        {
            if (wd.worldName == name)
            {
                return wd;
            }
        }
        Debug.LogError("Nie znaleziono definicji mapy o nazwie " + name);
        return null;
    }

    /// <summary>
    /// For each world, adds tile zero, then the boss, easy, hard, standard, special and ending
    /// levels, each followed by its cutscenes, and finally the world cutscenes. Here hard comes
    /// before standard, unlike in AllLevels. A scene used by several levels or worlds appears once
    /// per use.
    /// </summary>
    public SceneField[] GetScenes()
    {
        var scenes = new List<SceneField>();
        foreach (var worldDef in worldDefinitions)
        {
            scenes.Add(worldDef.tileZeroLevel.startingLevel);
            // tileZeroLevel is read without a null check, so every listed world needs one
            // assigned.
            if (worldDef.tileZeroLevel.cutscenes.Length > 0)
            {
                foreach (var cutscene in worldDef.tileZeroLevel.cutscenes)
                {
                    scenes.Add(cutscene.cutscene);
                }
            }
            foreach (var lev in worldDef.bossLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            foreach (var lev in worldDef.EasyLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            foreach (var lev in worldDef.HardLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            foreach (var lev in worldDef.StandardLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            foreach (var lev in worldDef.SpecialLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            foreach (var lev in worldDef.EndingLevels)
            {
                scenes.Add(lev.startingLevel);
                if (lev.cutscenes.Length > 0)
                {
                    foreach (var cutscene in lev.cutscenes)
                    {
                        scenes.Add(cutscene.cutscene);
                    }
                }
            }
            // World cutscenes add only their cutscene scene, after all level groups of that world.
            foreach (var worldCutscene in worldDef.WorldCutscenes)
            {
                scenes.Add(worldCutscene.cutscene);
            }
        }
        return scenes.ToArray();
    }

}
