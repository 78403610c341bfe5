/// <summary>
/// Multiples of 1000 for each element for convenience and easier mapping.
/// </summary>
public enum ActorEvents
{
    /// <summary>
    /// Values are spaced by 1000 so each event owns a block, and a related second event takes the
    /// next number in that block, as Victim_KillSteal 16000 and Killer_KillSteal 16001 do.
    /// </summary>
    None = 0,
    GotHit = 1000,
    GotCriticallyHit = 2000,
    Pissed = 3000,
    Flirted = 4000,
    Seduced = 5000,
    WentBerserk = 6000,
    LevelUp = 7000,
    HitBlocked = 9000,
    PickedBonus = 10000,
    PickedExpOrb = 11000,
    Died = 12000,
    BodyRested = 13000,
    BodyRestedInGlory = 14000,
    Soothed = 15000,

    Victim_KillSteal = 16000,
    Killer_KillSteal = 16001,
    Victim_TeamWork = 17000,
    Killer_TeamWork = 17001,
    Victim_MultikillSummary = 18000,
    ScoredMultikill = 18001,
    Victim_MultikillOrder = 19000,
    Victim_Environmental = 20000,
    Killer_Environmental = 21000,
    KillOrder_Mark = 22000,
    KillOrder_UnMark = 23000,
    Victim_KillOrder = 24000,
    Killer_KillOrder = 24001,

    HP_50 = 25000, //0.5f
    HP_25 = 26000, //0.25f
    HP_10 = 27000, //0.1f

    ArrivedFromGods = 28000,
    Stunned = 29000,
    NotStunnedAnymore = 29001,
    Tripped = 30000,
    Dodged = 31000,
    Parried = 32000,
    PickedBoardSteps = 33000,
    ActNoStamina = 34000,
    UsePowerUpHP = 35000,
    UsePowerUpDef = 36000,
    UsePowerUpAtk = 37000,
    UsePowerUpLuck = 38000,
    /// <summary>
    /// These values do not grow with the threshold: HP_75, HP_90, HP_80 and HP_60 are 39000, 40000,
    /// 41000 and 41001, so comparing values does not order the thresholds.
    /// </summary>
    HP_75 = 39000,
    HP_90 = 40000,
    HP_80 = 41000,
    HP_60 = 41001,
    Ultimate = 42000,
    CanUseUltimate = 43000,
    AllTransferDamageDied = 44000,
    BecameVisibleFirstTime = 45000,
    ThreatChanged = 46000,
    ThreatSetFirstTime = 47000,
    Hit = 48000,
    PickedBonus_ButNot = 49000,
    NotHiddenAnymore = 50000,
    TimeRangeCombo = 51000,
    StartedSprinting = 52000,
    StoppedSprinting = 53000,
    Healed = 54000,
    HealedToMax = 55000,
    Killed = 56000,
    Destroyed = 57000,
    Every10thAttack = 58000,
    Every5thAttack = 59000,
    Every3rdAttack = 60000,
    MonumentAppeared = 61000,
    SentAway = 62000,
    OnAttack = 63000,
    OnDamaged = 64000,
    OnEnabled = 65000,
    GotHitForTheFirstTime = 66000,
    Defended = 67000,
    PerfectlyDefended = 68000,
    OnDamageResisted = 69000,

    /// <summary>
    /// Each TryAction_ member is exactly 15000 above its Action_ counterpart, for example Action_A
    /// 70000 and TryAction_A 85000, or Action_DPadLeft 84000 and TryAction_DPadLeft 99000.
    /// </summary>
    Action_A = 70000,
    Action_B = 71000,
    Action_X = 72000,
    Action_Y = 73000,
    Action_Defend = 74000,
    Action_AIAction1 = 75000,
    Action_AIAction2 = 76000,
    Action_AIAction3 = 77000,
    Action_AIAction4 = 78000,
    Action_AIAction5 = 79000,
    Action_Ulti = 80000,
    Action_DPadUp = 81000,
    Action_DPadRight = 82000,
    Action_DPadDown = 83000,
    Action_DPadLeft = 84000,
    TryAction_A = 85000,
    TryAction_B = 86000,
    TryAction_X = 87000,
    TryAction_Y = 88000,
    TryAction_Defend = 89000,
    TryAction_AIAction1 = 90000,
    TryAction_AIAction2 = 91000,
    TryAction_AIAction3 = 92000,
    TryAction_AIAction4 = 93000,
    TryAction_AIAction5 = 94000,
    TryAction_Ulti = 95000,
    TryAction_DPadUp = 96000,
    TryAction_DPadRight = 97000,
    TryAction_DPadDown = 98000,
    TryAction_DPadLeft = 99000,
    /// <summary>
    /// The last three members break the 1000 step and fall between 99000 and 100000, inside the
    /// block that starts at TryAction_DPadLeft.
    /// </summary>
    SpawnedFromEffect = 99500,

    HealedAbove50 = 99600,
    SpecialEnemyKilled = 99700
}

/// <summary>
/// Each single condition is its own bit, so conditions combine with | and are tested by masking.
/// </summary>
[System.Serializable]
[System.Flags]
public enum ActorSearchConditions
{
    None = 0,
    IsPossessed = 1,
    HasRoomForFlanker = 2,
    IsBerserker = 4,
    IsPossessedOrBerserker = 8,
    IsNeedRescue = 16,
    /// <summary>
    /// Equals 8 | 2 = 10, and includes neither the IsPossessed bit 1 nor the IsBerserker bit 4, so
    /// a mask test for this value does not match actors flagged only with those.
    /// </summary>
    IsPossessedOrBerserkerAndHasRoomForFlanker = IsPossessedOrBerserker | HasRoomForFlanker,
    /// <summary>
    /// IsDead is bit 32, and declaring it after the combination does not change any other bit.
    /// </summary>
    IsDead = 32
}
