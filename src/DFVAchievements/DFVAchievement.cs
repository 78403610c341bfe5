/*
 * Ties one achievement asset to the shared stats event. Init subscribes only while the achievement
 * is not completed, and the handler drops reports of other types. Unlock unsubscribes, records the
 * id in the global profile, saves through the recorder when one exists, and sets and stores the
 * Steam achievement.
 */
using Steamworks;
using System;
using UnityEngine;
namespace DFVAchievements
{
    /// <summary>
    /// Data for one achievement, one asset per achievement. It unlocks once a report of its type
    /// carries a total at or above neededValue, unless it is used as a hero stat.
    /// </summary>
    [CreateAssetMenu(fileName = "NewAchievement",
    menuName = "Achievement Data")]
    public class DFVAchievement : ScriptableObject
    {
        public string id;
        public int playstationId;
        public string steamKey;
        public string xboxKey;
        public float neededValue;
        public AchievementReportType type;
        private bool completed;
        public bool useThisAsHeroStat = false;
        public bool ignoreOnXbox;
        /// <summary>
        /// Must run after the global profile exists, because it reaches the profile's stats to
        /// subscribe.
        /// </summary>
        public void Init(bool isCompleted)
        {
            completed = isCompleted;
            if (!completed)
            {
                GameProfileManager.Instance.globalProfile.achievementStats.AchievementStatsChanged += AchievementStats_AchievementStatsChanged;
            }
        }

        private void AchievementStats_AchievementStatsChanged(object sender, System.EventArgs e)
        {
            var args = e as AchievementStatsChangedArgs;
            if (args == null) return;
            if (args.type != type) return;
            // When useThisAsHeroStat is set, reports never unlock this asset, whatever their
            // value.
            if (args.value >= neededValue && !useThisAsHeroStat)
            {
                Unlock();
            }
        }

        void OnDestroy()
        {
            // The null checks let destruction during shutdown pass when the profile manager or
            // profile is already gone.
            if(GameProfileManager.Instance != null && GameProfileManager.Instance.globalProfile != null)
                GameProfileManager.Instance.globalProfile.achievementStats.AchievementStatsChanged -= AchievementStats_AchievementStatsChanged;
        }

        public void ReportXbox(AchievementStatsChangedArgs args)
        {
            Debug.LogFormat("reporting achievement id {0}, {1} value {2}", id, type, args.value);
        }

        public void Unlock()
        {
            completed = true;
            // Unsubscribing here stops later reports from unlocking the asset again.
            GameProfileManager.Instance.globalProfile.achievementStats.AchievementStatsChanged -= AchievementStats_AchievementStatsChanged;
            GameProfileManager.Instance.globalProfile.achievementStats.CompletedAchievements.Add(id);

            if (RecorderAdder.Exist)
            {
                RecorderAdder.I.Save();
            }

            SteamUserStats.SetAchievement(steamKey);
            // StoreStats sends the achievement set just before it to Steam.
            SteamUserStats.StoreStats();
        }
    }
}
