/*
 * Covers saving, loading, describing and deleting profile files, and the bookkeeping that resets a
 * run and sums statistics. Loaded and SlotDescription turn callback APIs into return values. They
 * return whatever the callback set before the call returned, and default otherwise. World builds a
 * saved world with one map point per flag, with ids formed from the name and the index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MideRel;
using Rewired;
using RogulikeMap;
using Scenes;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    private static GameProfileManager Profiles => GameProfileManager.Instance;

    private static T Loaded<T>(string name)
    {
        T loaded = default;
        ProfileBase.LoadProfile<T>(name, p => loaded = p);
        return loaded;
    }

    private static (string, bool) SlotDescription(string name)
    {
        (string, bool) slot = default;
        GameProfile.GetSlotDescription(name, (d, ok) => slot = (d, ok));
        return slot;
    }

    private static WorldDetailesSerialized World(string name, params bool[] unlocked)
    {
        var map = new MapSerialized { mapName = name, charPosition = new Vector2(1, 2) };
        foreach (var u in unlocked)
        {
            map.mapPoints.Add(new MapPointSerialized { unlocked = u, roguliteLevelId = name + map.mapPoints.Count });
        }
        return new WorldDetailesSerialized(name, map);
    }

    [Fact]
    public void AGameProfileSavedThroughSteamReadsBackEqual()
    {
        Load(GameScenes.Menu, 3);
        var game = Profiles.gameProfile;
        game.worlds.Add(World("World1", true, false, true));
        game.AddStoryStatus(ProfileAssets.Story("MetTheDwarf"));
        game.difficultyLevelKey = "menu.yes";
        var player = game.playerProfiles[0];
        player.levelStatistics.ReportVikingDmg(VikingTypes.archer, 12);
        player.skills.Add("secondWind");
        // With these arguments the clean folds level statistics into game statistics, which is how
        // the loaded profile shows the damage of 12.
        Profiles.CleanGameProfile(true, true);
        player.storedViking.SetStoredViking(VikingTypes.jarl, 2, new Color32(10, 20, 30, 255), 0.5f, 40, "Bjorn", VikingSex.male, 3, new List<int> { 1, 2 });
        // One day, three hours and five minutes, shown below as 27 hours.
        game.GamePlayTime = new TimeSpan(1, 3, 5, 0);

        game.Save(null, null);
        var loaded = Loaded<GameProfile>(ProfileAssets.Slot1);

        // The whole profile must round-trip to the same JSON.
        Assert.Equal(JsonUtility.ToJson(game), JsonUtility.ToJson(loaded));
        Assert.Equal(12, loaded.playerProfiles[0].gameStatistics.dmgArray[VikingTypes.archer]);
        Assert.Contains("MetTheDwarf", loaded.storyStatuses);
        Assert.StartsWith("Time played: 27h 0", loaded.desc);
        // The written remote file has no profileName field.
        Assert.DoesNotContain("profileName", File.ReadAllText(Path.Combine(SaveFolder, "remote", ProfileAssets.Slot1)));
    }

    [Fact]
    public void AWrongVersionOrAnUnreadableFileIsRefused()
    {
        Load(GameScenes.Menu, 3);
        // A profile saved with file version 1 is refused on load.
        var old = new GameProfile("Old") { fileVersion = 1 };
        old.Save(null, null);
        // Overwrites the global profile file with text that cannot be parsed.
        File.WriteAllText(Path.Combine(SaveFolder, "remote", "GlobalGameProfile"), "not a save");

        GameProfile refused = null;
        var log = Logged(() => refused = Loaded<GameProfile>("Old"));
        Assert.Null(refused);
        Assert.Contains("Error: Error in loading save file: Wrong save version", log);

        EngineLoop.Reset();
        log = Logged(() => Load(GameScenes.Menu, 3));
        Assert.Contains("Error: Error in loading save file:", log);
        // After the unreadable global file, the global profile falls back to the single Iron clan.
        Assert.Equal(new List<string> { "Iron" }, Profiles.globalProfile.unlockedClans);
    }

    [Fact]
    public void SlotDescriptionExistsAndDeleteFollowTheFile()
    {
        Load(GameScenes.Menu, 3);
        var game = new GameProfile(ProfileAssets.Slot2) { difficultyLevelKey = "menu.ok", GamePlayTime = TimeSpan.FromMinutes(65) };
        game.Save(null, null);
        new GameProfile("Old") { fileVersion = 1 }.Save(null, null);

        // The difficulty key is localized to OK, 65 minutes shows as 01h 05m, and the save date is
        // wrapped in a size tag.
        Assert.Equal(("OK" + Environment.NewLine + "Time played: 01h 05m" + Environment.NewLine + "<size=23>" + game.saveDate + "</size>", true), SlotDescription(ProfileAssets.Slot2));
        // A wrong-version file reports as damaged and not loadable; a missing file gives (null,
        // false).
        Assert.Equal(("This save is damaged and cannot be loaded.", false), SlotDescription("Old"));
        Assert.Equal((null, false), SlotDescription("Nothing"));

        var deleted = 0;
        ProfileBase.Delete(ProfileAssets.Slot2, () => deleted++);
        ProfileBase.Delete(ProfileAssets.Slot2, () => deleted++);
        // Starts at Exists so the check proves the callback changed it.
        SaveFileExists exists = SaveFileExists.Exists;
        ProfileBase.Exists(ProfileAssets.Slot2, e => exists = e);
        // Delete calls its callback even when the file is already gone.
        Assert.Equal(2, deleted);
        Assert.Equal(SaveFileExists.NotExists, exists);
    }

    [Fact]
    public void GameProgressIsReadFromTheProfile()
    {
        var game = new GameProfile("Run");
        game.worlds.Add(World("World1", true, true, false));
        game.worlds.Add(World("World2", true));
        // A world with no map.
        game.worlds.Add(new WorldDetailesSerialized("World3", null));
        var dwarf = ProfileAssets.Story("MetTheDwarf");
        game.AddStoryStatus(dwarf);
        game.AddStoryStatus(null);

        Assert.Same(game.worlds[1], game.GetWorld("World2"));
        // Without a name, GetWorld returns the first world here; an empty worldToLoad gives null.
        Assert.Same(game.worlds[0], game.GetWorld());
        game.worldToLoad = WorldToLoad.Empty;
        Assert.Null(game.GetWorld());
        // Three completed levels: two unlocked points in World1 and one in World2, with World3's
        // null map counting none.
        Assert.Equal(3, game.GetCompletedLevels());
        // The array overload needs every status to exist; a null status is never found.
        Assert.True(game.StoryStatusExists(new[] { dwarf, ProfileAssets.Story("MetTheDwarf") }));
        Assert.False(game.StoryStatusExists(new[] { dwarf, ProfileAssets.Story("Other") }));
        Assert.False(game.StoryStatusExists((StoryStatus)null));
        // The null status was not added.
        Assert.Single(game.storyStatuses);
    }

    [Fact]
    public void ANewRunResetsTheProfileAndAddsTheLevelStatisticsToTheGame()
    {
        ReInput.Configure(2);
        Load(GameScenes.Menu, 3);
        var game = Profiles.gameProfile;
        var player = game.playerProfiles[0];
        player.skills.Add("secondWind");
        player.stats = new MideRel.Stats(1, 1, 1, 1);
        player.levelStatistics.enemiesKilled = 4;
        player.gameStatistics.enemiesKilled = 1;
        game.worlds.Add(World("World1", true));
        game.valkyrieLevel = 2;
        game.worldToLoad = new WorldToLoad("World2");

        // Folds level statistics into game statistics, 1 + 4 = 5, clears the worlds and the
        // Valkyrie level, and sets the world to load to World1.
        Profiles.CleanGameProfile(false, true);
        Assert.Single(player.skills);
        Assert.Equal(5, player.gameStatistics.enemiesKilled);
        Assert.Empty(game.worlds);
        Assert.Equal(0, game.valkyrieLevel);
        Assert.Equal("World1", game.worldToLoad.worldName);

        // With no arguments the clean also empties skills and zeroes stats.
        Profiles.CleanGameProfile();
        Assert.Empty(player.skills);
        Assert.Equal(0, player.stats.attack);

        player.storedViking.isVikingSet = true;
        game.playerProfiles[1].levelStatistics.attacksMade = 3;
        game.followers.Add(new StoredFollower());
        Profiles.CleanPlayersVikings();
        Profiles.CleanPlayersStatistics();
        // Together these calls unset the stored viking, empty the followers and zero the second
        // player's level statistics.
        Assert.False(player.storedViking.isVikingSet);
        Assert.Empty(game.followers);
        Assert.Equal(0, game.playerProfiles[1].levelStatistics.attacksMade);
        // Four names give four profiles.
        Assert.Equal(4, Profiles.GetPlayerProfiles(new[] { "a", "b", "c", "d" }).Length);

        // A new profile instance starts with no used profile names.
        GameProfileManager.CreateGameProfileInstance(new GameProfile("Next"));
        Assert.Empty(Profiles.GetUsedProfileNames());
    }

    [Fact]
    public void StatisticsStatsAndMilestonesAddUp()
    {
        Load(GameScenes.Menu, 3);
        var a = new LevelStatistics { attacksMade = 3, attacksHit = 1 };
        a.ReportVikingDmg(VikingTypes.archer, 5);
        // Damage for INVALID is left out of the sum of 12.
        a.ReportVikingDmg(VikingTypes.INVALID, 50);
        a.ReportVikingDied(VikingTypes.jarl);
        var b = new LevelStatistics { attacksMade = 1, attacksHit = 1 };
        b.ReportVikingDmg(VikingTypes.archer, 7);
        b.ReportVikingDied(VikingTypes.jarl);
        // One hit in three attacks reports 34.
        Assert.Equal(34, a.HitRatio);

        var sum = a + b;
        // Sum: 4 attacks, 2 hits, so a 50 ratio; 5 + 7 = 12 damage; 2 deaths.
        Assert.Equal((4, 12, 2, 50), (sum.attacksMade, sum.damageSum, sum.dieSum, sum.HitRatio));

        var stats = new MideRel.Stats(0, 2, 1, 0) + new MideRel.Stats(1, 0, 0, 0, 2);
        Assert.Equal(2, stats.boardSteps);
        // Adding an int changes and returns the same object, so the text below includes that
        // change.
        Assert.Same(stats, stats + 1);
        Assert.Equal("+2 attack" + Environment.NewLine + "+1 defence" + Environment.NewLine + "+2 health" + Environment.NewLine + "+3 spirit" + Environment.NewLine, stats.ToString());

        var exp = new ExpCalculation();
        // Milestone 1 is 8000, and milestone 26 is twice milestone 25.
        Assert.Equal(new[] { 0f, 8000f, 15374000f, 30748000f }, new[] { exp.CalculateMilestone(0), exp.CalculateMilestone(1), exp.CalculateMilestone(25), exp.CalculateMilestone(26) });
        var leveling = ClanManager.Instance.GetSpecificViking(VikingTypes.warrior, VikingSex.male).LevelingData;
        Assert.Equal(2, leveling.MaxLevel);
        Assert.Equal(34, leveling[0].GetExpNeededToGainNextLevel(3, 1f));
    }
}
