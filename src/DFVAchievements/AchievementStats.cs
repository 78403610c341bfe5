/*
 * Collects achievement progress from gameplay reports and republishes it as events. Callers pass
 * an AchievementStatsChangedArgs to UpdateStats. The switch on its type updates a running total, a
 * per-level counter or a best-ever value, then calls OnValueChanged. That raises
 * AchievementStatsChanged with a new args object whose value is the figure listeners compare
 * against their thresholds. Totals marked SerializeField persist with the class, while the
 * per-level damage sum and the set of killed actor ids are not serialized and are reset by a
 * level-start report.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DFVAchievements
{
    [System.Serializable]
    public class AchievementStats
    {
        /// <summary>
        /// Highest single damage report seen; it is replaced only by a larger report.
        /// </summary>
        [SerializeField]
        private float _topDamage;
        [SerializeField]
        private float _sumUlti;
        [SerializeField]
        private float _sumDamage;
        [SerializeField]
        private float _sumEnemy;
        [SerializeField]
        private float _masterSummon;
        /// <summary>
        /// Damage dealt in the current level only; it is cleared at level start and published once
        /// at level end.
        /// </summary>
        [System.NonSerialized]
        private float _currentLevelSumDamage;
        [SerializeField]
        private float _sumGloryCollected;
        [SerializeField]
        private float _topValkyriaStat;
        [SerializeField]
        private float _sumKillAsBarrel;
        [SerializeField]
        private float _sumKillAsTrap;
        [SerializeField]
        private float _sumMultiKill;
        [SerializeField]
        private float _sumEnemyAsEnemy;
        /// <summary>
        /// Best hit ratio from any level end; it is replaced only by a higher one.
        /// </summary>
        [SerializeField]
        private float _bestHitRatio;
        /// <summary>
        /// Distinct non-empty actor ids killed in this level; clearing it at level start makes its
        /// count a per-level figure.
        /// </summary>
        [System.NonSerialized]
        private HashSet<System.Guid> _differentVikingsKill = new HashSet<System.Guid>();
        /// <summary>
        /// Best per-level distinct-kill count reached across levels.
        /// </summary>
        [SerializeField]
        private float _differentVikingBest;
        [SerializeField]
        private float _sumBlock;
        /// <summary>
        /// Achievement ids appended as achievements unlock.
        /// </summary>
        public List<string> CompletedAchievements = new List<string>();
        public event System.EventHandler AchievementStatsChanged;
        /// <summary>
        /// Dispatches one report. Sum types add args.value to a stored total and publish the total
        /// as value with the increment as change. Top types publish only when a new best is set.
        /// Flag-style types publish value 1, which meets any threshold of 1. Report types with no
        /// case are ignored.
        /// </summary>
        public void UpdateStats(AchievementStatsChangedArgs args)
        {
            switch (args.type)
            {
                case AchievementReportType.ReportLevelStart:

                    // Per-level state is cleared here; without a level-start report, damage and
                    // distinct kills would carry over from the previous level.
                    _currentLevelSumDamage = 0;
                    _differentVikingsKill.Clear();
                    break;
                case AchievementReportType.ReportLevelEnd:
           
                    // The level's damage sum is published as both value and change.
                    OnValueChanged(AchievementReportType.CurrentLevelSumDamage, _currentLevelSumDamage, _currentLevelSumDamage);
                    if(args.levelMadeAsValkyria)
                    {
                        OnValueChanged(AchievementReportType.CompleteLevelAsValkyria, 1, 1);

                    }

                    // Each listed viking type maps to its own completion report; a type with no
                    // case publishes nothing.
                    if (args.levelMadeWithoutDying)
                    {
                        switch(args.vikingType)
                        {
                            case VikingTypes.archer:
                                OnValueChanged(AchievementReportType.CompleteLevelAsArcher, 1, 1);

                                break;
                            case VikingTypes.barbarian:
                                OnValueChanged(AchievementReportType.CompleteLevelAsBerserk, 1, 1);
                                break;
                            case VikingTypes.jarl:
                                OnValueChanged(AchievementReportType.CompleteLevelAsJarl, 1, 1);
                                break;
                            case VikingTypes.skald:
                                OnValueChanged(AchievementReportType.CompleteLevelAsSkald, 1, 1);
                                break;
                            case VikingTypes.thrall:
                                OnValueChanged(AchievementReportType.CompleteLevelAsThrall, 1, 1);
                                break;
                            case VikingTypes.volva:
                                OnValueChanged(AchievementReportType.CompleteLevelAsVolva, 1, 1);
                                break;
                            case VikingTypes.warrior:
                                OnValueChanged(AchievementReportType.CompleteLevelAsWarrior, 1, 1);
                                break;
                        }

                    }

                    // Example: best 0.6 and a level ending at 0.75 make the best 0.75 and publish
                    // it; a later 0.7 publishes nothing.
                    if (args.hitRatio > _bestHitRatio)
                    {
                        _bestHitRatio = args.hitRatio;
                        OnValueChanged(AchievementReportType.TopHitRatio, _bestHitRatio, _bestHitRatio);
                    }
                    if (args.levelWithoutBeingHit)
                    {
                        OnValueChanged(AchievementReportType.CompleteLevelWithoutBeingHit, 1, 1);
                    }

                    if (args.iMovedOnlyRight)
                    {
                        OnValueChanged(AchievementReportType.MoveOnlyRight, 1, 1);
                    }

                    break;
                case AchievementReportType.SumDealDamage:
                    // Example: reports of 30, then 50, then 20 publish a new top of 30 and then
                    // 50, nothing for 20, and the lifetime sum reaches 100.
                    if(args.value > _topDamage)
                    {
                        _topDamage = args.value;
                        OnValueChanged(AchievementReportType.TopHighestDamage, _topDamage, _topDamage);
                    }
                    // The report is added to both the per-level and the lifetime damage sums.
                    _currentLevelSumDamage += args.value;
                    _sumDamage += args.value;
                    OnValueChanged(AchievementReportType.SumDealDamage, _sumDamage, args.value);
                    break;
                case AchievementReportType.SumKilledEnemies:
                    _sumEnemy += args.value;
                    OnValueChanged(AchievementReportType.SumKilledEnemies, _sumEnemy, args.value);
                    // Guid.Empty means no actor id, so such kills count toward the totals but not
                    // toward distinct kills.
                    if(args.actorGuid != System.Guid.Empty)
                    {
                        _differentVikingsKill.Add(args.actorGuid);
                        // Example: killing actors A, A and B gives a count of 2 because the set
                        // drops the repeat; if the best so far was 1, it becomes 2 and is
                        // published.
                        int distinctKills = _differentVikingsKill.Count();
                        if(distinctKills > _differentVikingBest)
                        {
                            _differentVikingBest = distinctKills;
                            OnValueChanged(AchievementReportType.SumDifferentVikingKilles, _differentVikingBest, _differentVikingBest);
                        }
                    }
                    // Passed through without storing, so the sender's own count is the value
                    // listeners compare.
                    if(args.enemiesKilledBySource > 0)
                    {
                        OnValueChanged(AchievementReportType.SumEnemiesKilledByCurrentChar, args.enemiesKilledBySource, args.enemiesKilledBySource);
                    }

                    // Trap kills are judged by killingWhilePossessing and barrel kills by
                    // killingAs; one report can add to the trap, barrel and enemy-by-enemy sums at
                    // once.
                    if(args.killingWhilePossessing == CreatureSubtype.Trap)
                    {
                        _sumKillAsTrap += args.value;
                        OnValueChanged(AchievementReportType.KillAsTrap, _sumKillAsTrap, args.value);
                    }

                    if (args.killingAs == CreatureSubtype.Barrel)
                    {
                        _sumKillAsBarrel += args.value;
                        OnValueChanged(AchievementReportType.SumKillAsBarrel, _sumKillAsBarrel, args.value);
                    }

                    if (args.enemyByEnemy)
                    {
                        _sumEnemyAsEnemy += args.value;
                        OnValueChanged(AchievementReportType.KillEnemyAsEnemy, _sumEnemyAsEnemy, args.value);
                    }

                    break;
                case AchievementReportType.SumMasterSummon:
                    _masterSummon += args.value;
                    OnValueChanged(AchievementReportType.SumMasterSummon, _masterSummon, args.value);
                    break;
                case AchievementReportType.SumUseUlti:
                    _sumUlti += args.value;
                    OnValueChanged(AchievementReportType.SumUseUlti, _sumUlti, args.value);
                    break;
                case AchievementReportType.SumGloryCollected:
                    _sumGloryCollected += args.value;
                    OnValueChanged(AchievementReportType.SumGloryCollected, _sumGloryCollected, args.value);
                    break;
                // These two are not accumulated here: the report's value is published as given, so
                // the caller must supply the full count.
                case AchievementReportType.SumClansUnlocked:
                    OnValueChanged(AchievementReportType.SumClansUnlocked, args.value, args.value);
                    break;
                case AchievementReportType.SumValkyriaSkills:
                    OnValueChanged(AchievementReportType.SumValkyriaSkills, args.value, args.value);
                    break;
                case AchievementReportType.TopValkyriaStat:
                    if(args.value > _topValkyriaStat)
                    {
                        _topValkyriaStat = args.value;
                        OnValueChanged(AchievementReportType.TopValkyriaStat, _topValkyriaStat, _topValkyriaStat);
                    }
                    break;
                case AchievementReportType.SumMultikill:
                    _sumMultiKill += args.value;
                    OnValueChanged(AchievementReportType.SumMultikill, _sumMultiKill, args.value);
                    break;
                case AchievementReportType.SpendAllMovesOnEmptyRunes:
                    OnValueChanged(AchievementReportType.SpendAllMovesOnEmptyRunes, 1, 1);
                    break;

                // The stored block total is published as value, while the change comes from
                // args.valueChange, not args.value.
                case AchievementReportType.SuccesfulBlocked:
                    _sumBlock += args.value;
                    OnValueChanged(AchievementReportType.SuccesfulBlocked, _sumBlock, args.valueChange);
                    break;

                // All four boss reports publish their own type with value 1.
                case AchievementReportType.KillBoss1:
                case AchievementReportType.KillBoss2:
                case AchievementReportType.KillBoss3:
                case AchievementReportType.KillBoss4:
                    OnValueChanged(args.type, 1, 1);
                    break;
            }
        }


        /// <summary>
        /// Nothing happens when there are no subscribers. The boxed total is passed as sender, and
        /// the new args carry only type, total and change, so listeners see none of the report's
        /// other fields.
        /// </summary>
        private void OnValueChanged(AchievementReportType type,float value,float changeValue)
        {
            if(AchievementStatsChanged != null)
            {
                AchievementStatsChanged(value, new AchievementStatsChangedArgs(type, value,changeValue));
            }
        }
    }

    

    //argument to invoke method
    public class AchievementStatsChangedArgs : System.EventArgs
    {
        /// <summary>
        /// One class serves as both the incoming report and the outgoing event payload; fields the
        /// constructor does not set keep their defaults, such as false, zero and Guid.Empty.
        /// </summary>
        public AchievementReportType type;
        public CreatureSubtype killingAs;
        public CreatureSubtype killingWhilePossessing;
        public bool levelMadeAsValkyria;
        public bool levelMadeWithoutDying;
        public bool levelWithoutBeingHit;
        public bool iMovedOnlyRight;
        public float valueChange;
        public int enemiesKilledBySource;
        public VikingTypes vikingType;
        public bool enemyByEnemy;
        public float value;
        public float hitRatio;
        public System.Guid actorGuid;
        public AchievementStatsChangedArgs(AchievementReportType type, float value = 0, float valueChange = 0)
        {
            this.type = type;
            this.value = value;
            this.valueChange = valueChange;
        }
    }
}
