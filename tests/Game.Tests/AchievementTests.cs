/*
 * Tests for achievement tracking on the global profile's AchievementStats. Each test loads the
 * menu scene first and then feeds reports through UpdateStats. The first test checks that an
 * unlock happens once, reaches the Steam user stats and survives a saved profile and an engine
 * restart. The second checks that a definition flagged as a hero stat is never completed. The
 * third records every event the stats raise and checks that one report can raise several.
 */
using System;
using System.Collections.Generic;
using DFVAchievements;
using Scenes;
using Steamworks;
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
    /// <summary>
    /// The expression-bodied property is read again on every use, so after EngineLoop.Reset and a
    /// new Load it resolves the reloaded profile's stats, not the old one.
    /// </summary>
    private static AchievementStats Stats => GameProfileManager.Instance.globalProfile.achievementStats;

    private static void Report(AchievementReportType type, float value, float change = 0)
    {
        // Only the type, value and change are set here; tests that need actor, kill or level
        // fields build their own AchievementStatsChangedArgs.
        Stats.UpdateStats(new AchievementStatsChangedArgs(type, value, change));
    }

    [Fact]
    public void AnAchievementUnlocksOnceAtItsNeededValueAndStaysCompletedAfterARestart()
    {
        Load(GameScenes.Menu, 3);
        // A single report of 999 kills is expected to complete FIRST_BLOOD and nothing more.
        Report(AchievementReportType.SumKilledEnemies, 999);
        Assert.Equal(new[] { "FIRST_BLOOD" }, Stats.CompletedAchievements);

        // Only this report's log is captured, so the Steam line must come from the kill that
        // brings the sum from 999 to 1000.
        var log = Logged(() => Report(AchievementReportType.SumKilledEnemies, 1));
        // A further kill must not add SLAYER again, because a duplicate would break the exact list
        // comparison below.
        Report(AchievementReportType.SumKilledEnemies, 1);
        Assert.Equal(new[] { "FIRST_BLOOD", "SLAYER" }, Stats.CompletedAchievements);
        Assert.Contains("Steam achievement: SLAYER", log);
        Assert.True(SteamUserStats.GetAchievement("SLAYER", out var achieved) && achieved);

        // The profile is saved before the reset, so the reload below reads the completed list back
        // from the saved state.
        GameProfileManager.Instance.globalProfile.Save(null, null);
        EngineLoop.Reset();
        Load(GameScenes.Menu, 3);
        Report(AchievementReportType.SumKilledEnemies, 1);
        Assert.Equal(new[] { "FIRST_BLOOD", "SLAYER" }, Stats.CompletedAchievements);
    }

    [Fact]
    public void AnAchievementUsedAsAHeroStatNeverUnlocks()
    {
        Load(GameScenes.Menu, 3);
        var heavyHitter = GameProfileManager.Instance.achievements.Find(a => a.id == "HEAVY_HITTER");
        // The flag is set on the shared definition found by id, not on a copy held by the stats.
        heavyHitter.useThisAsHeroStat = true;

        Report(AchievementReportType.SumDealDamage, 150);

        Assert.DoesNotContain("HEAVY_HITTER", Stats.CompletedAchievements);
        Assert.True(heavyHitter.useThisAsHeroStat);
    }

    [Fact]
    public void EachReportRaisesItsTotalsAndBests()
    {
        Load(GameScenes.Menu, 3);
        var raised = new List<(AchievementReportType, float, float)>();
        // The handler casts the plain EventArgs back to AchievementStatsChangedArgs, so it records
        // derived events as well as direct ones, in the order they are raised.
        Stats.AchievementStatsChanged += (sender, e) =>
        {
            var a = (AchievementStatsChangedArgs)e;
            raised.Add((a.type, a.value, a.valueChange));
        };
        var guid = Guid.NewGuid();

        // The level start is expected to raise no event of its own.
        Report(AchievementReportType.ReportLevelStart, 0);
        Report(AchievementReportType.SumDealDamage, 30);
        // The second hit of 20 raises only the damage sum (50, change 20); no TopHighestDamage
        // event follows because 20 does not beat the best of 30.
        Report(AchievementReportType.SumDealDamage, 20);
        // The first kill by this actor also counts one different viking killed and one kill as a
        // barrel.
        Stats.UpdateStats(new AchievementStatsChangedArgs(AchievementReportType.SumKilledEnemies, 1) { actorGuid = guid, killingAs = CreatureSubtype.Barrel });
        // The same guid again raises no second different-viking event, and enemiesKilledBySource =
        // 2 is passed through as SumEnemiesKilledByCurrentChar.
        Stats.UpdateStats(new AchievementStatsChangedArgs(AchievementReportType.SumKilledEnemies, 1) { actorGuid = guid, enemiesKilledBySource = 2 });
        // The value 1 and change 4 come back unchanged, with no running sum applied.
        Report(AchievementReportType.SuccesfulBlocked, 1, 4);
        Report(AchievementReportType.TopValkyriaStat, 5);
        // A reading of 3 is below the best of 5, so it raises nothing.
        Report(AchievementReportType.TopValkyriaStat, 3);
        // The level end reports the level's 30 + 20 = 50 damage, one completed level as berserk
        // for the barbarian type, and the hit ratio of 40 as a new best.
        Stats.UpdateStats(new AchievementStatsChangedArgs(AchievementReportType.ReportLevelEnd) { levelMadeWithoutDying = true, vikingType = VikingTypes.barbarian, hitRatio = 40 });
        // A boss report with value 0 is still expected to arrive counted as 1, change 1.
        Report(AchievementReportType.KillBoss4, 0);

        Assert.Equal(new (AchievementReportType, float, float)[]
        {
            (AchievementReportType.TopHighestDamage, 30, 30), (AchievementReportType.SumDealDamage, 30, 30),
            (AchievementReportType.SumDealDamage, 50, 20),
            (AchievementReportType.SumKilledEnemies, 1, 1), (AchievementReportType.SumDifferentVikingKilles, 1, 1), (AchievementReportType.SumKillAsBarrel, 1, 1),
            (AchievementReportType.SumKilledEnemies, 2, 1), (AchievementReportType.SumEnemiesKilledByCurrentChar, 2, 2),
            (AchievementReportType.SuccesfulBlocked, 1, 4),
            (AchievementReportType.TopValkyriaStat, 5, 5),
            (AchievementReportType.CurrentLevelSumDamage, 50, 50), (AchievementReportType.CompleteLevelAsBerserk, 1, 1), (AchievementReportType.TopHitRatio, 40, 40),
            (AchievementReportType.KillBoss4, 1, 1)
        }, raised);
    }
}
