/*
 * Creates the profile manager with two save slot names and seven achievements, then the lobby
 * manager, then GameStart wired to that profile manager. Story is the factory that other builders
 * call for story statuses.
 */
using DFVAchievements;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The Menu scene's profile manager with its slot names and achievements, the lobby and the game's
    /// start; story statuses as plain assets for the scenes that hold them.
    /// </summary>
    public static class ProfileAssets
    {
        public const string Slot1 = "GameSlot1";
        public const string Slot2 = "GameSlot2";

        public static void Build()
        {
            var manager = new GameObject("GameProfileManager").AddComponent<GameProfileManager>();
            manager.slot1Name = Slot1;
            manager.slot2Name = Slot2;
            // Each threshold pairs with its report type. For example, FIRST_BLOOD and SLAYER both
            // use SumKilledEnemies, at 1 and 1000.
            manager.achievements.AddRange(new[]
            {
                Achievement("FIRST_BLOOD", AchievementReportType.SumKilledEnemies, 1),
                Achievement("SLAYER", AchievementReportType.SumKilledEnemies, 1000),
                Achievement("HEAVY_HITTER", AchievementReportType.TopHighestDamage, 100),
                Achievement("ALL_CLANS", AchievementReportType.SumClansUnlocked, 3),
                Achievement("SKILLED", AchievementReportType.SumValkyriaSkills, 10),
                Achievement("EMPTY_RUNES", AchievementReportType.SpendAllMovesOnEmptyRunes, 1),
                Achievement("FIRST_BOSS", AchievementReportType.KillBoss1, 1)
            });
            new GameObject("LobbyPlayersManager").AddComponent<LobbyPlayersManager>();
            new GameObject("GameStart").AddComponent<GameStart>().profileManager = manager;
        }

        static DFVAchievement Achievement(string id, AchievementReportType type, float neededValue)
        {
            var achievement = ScriptableObject.CreateInstance<DFVAchievement>();
            // One id string serves as the asset name, the achievement id and the steamKey, so
            // these three can never differ.
            achievement.name = achievement.id = achievement.steamKey = id;
            achievement.type = type;
            achievement.neededValue = neededValue;
            return achievement;
        }

        /// <summary>A story status asset: its name is its identity.</summary>
        public static StoryStatus Story(string name)
        {
            // Each call creates a new instance. Two calls with the same name therefore give two
            // distinct objects that share only that name.
            var status = ScriptableObject.CreateInstance<StoryStatus>();
            status.name = name;
            return status;
        }
    }
}
