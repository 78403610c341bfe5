/*
 * Enumerates achievement report kinds with explicit values, so each member's number does not
 * depend on its position in the list.
 */
namespace DFVAchievements
{
    public enum AchievementReportType
    {
        /// <summary>
        /// Values start at 1000, so no member is 0; a default-initialized field holds a number that
        /// matches no member.
        /// </summary>
        SumKilledEnemies = 1000,
        SumDealDamage = 2000,
        TopHighestDamage = 3000,
        SumMasterSummon = 4000,
        ReportLevelStart = 5000,
        ReportLevelEnd = 6000,
        CurrentLevelSumDamage = 7000,
        SumUseUlti = 8000,
        KillAsTrap = 9000,
        SuccesfulBlocked = 10000,
        SumGloryCollected = 11000,
        SumClansUnlocked = 12000,
        SumValkyriaSkills = 13000,
        TopValkyriaStat = 14000,
        CompleteLevelAsValkyria = 15000,
        CompleteLevelAsArcher = 16000,
        CompleteLevelAsWarrior = 17000,
        CompleteLevelAsBerserk = 18000,
        CompleteLevelAsThrall = 19000,
        CompleteLevelAsJarl = 20000,
        CompleteLevelAsSkald = 21000,
        CompleteLevelAsVolva = 22000,
        CompleteLevelWithoutBeingHit = 23000,
        SumKillAsBarrel = 24000,
        SumMultikill = 25000,
        MoveOnlyRight = 26000,
        SpendAllMovesOnEmptyRunes = 27000,
        KillBoss1 = 28000,
        KillBoss2 = 29000,
        KillBoss3 = 30000,
        /// <summary>
        /// KillBoss4 breaks the 1000 step at 30500, between KillBoss3 at 30000 and
        /// SumEnemiesKilledByCurrentChar at 31000.
        /// </summary>
        KillBoss4 = 30500,
        SumEnemiesKilledByCurrentChar = 31000,
        KillEnemyAsEnemy = 32000,
        TopHitRatio = 33000,
        SumDifferentVikingKilles = 34000
    }
}
