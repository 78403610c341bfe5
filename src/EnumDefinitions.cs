/// <summary>
/// These names are also used to find an prefab for each unit type in the Resource directory.
/// </summary>
public enum VikingTypes
{
    /// <summary>
    /// INVALID sits at 3 between real types. Renaming a member changes the prefab name looked up,
    /// and inserting one renumbers every member after it.
    /// </summary>
    archer,
    warrior,
    barbarian,
    INVALID,
    thrall,
    jarl,
    skald,
    volva 
}

public enum VikingSex
{
    other,
    male,
    female,
    any
}

public enum AttachmentChngeAction
{
    TurnOn,
    TurnOff
}

/** APIX BEGIN*/
/// <summary>
/// Options ORDER MATTERS!!!
/// </summary>
public enum ArmorType
{
    Leather = 1000,
    Metal = 2000,
    Flesh = 3000
}

public enum DamageType
{
    /// <summary>
    /// Fallback is 0, so an unset DamageType field reads as Fallback.
    /// </summary>
    Fallback = 0,
    MetalSlash = 1000,
    MetalBlunt = 2000,
    MetalPierce = 3000,
    BodyBlunt = 4000,
    WoodBlunt = 5000,
    WoodPierce = 6000,
    Poison = 7000,
    Fire = 8000,
    Shadow = 9000,
    NoDamage  = 10000
}
/**END */
/** APIX BEGIN*/
public enum EffectTriggerType
{
    None = 0,
    OnHit = 1000, // only valkyries, needs to be special
    OnBeingHit = 2000, // general
    Interval = 3000, // vikings/valkyries
    OnDeath = 4000, // vikings/valkyries
    GlobalPassive = 5000, // valkyries - level passive (selection screen)
    OnActorEvent = 6000, // valkyrie, needs to be special
    PlayerPassive = 7000, // valkyrie - player passive (selection screen)
    SelectionScreenOneTime = 8000, // valkyrie, needs to be special
    SelectionScreenContinous = 9000, // valkyrie, needs to be special
    OnAttack = 10000, // valkyrie
    OnVikingEvent = 11000, // vikings, needs to be special
    OnValkyrieEvent = 12000, // valkyries, needs to be special
    OnValkyrieActorEvent = 13000, // vikings, needs to be special
    OnDamage = 14000, // vikings, needs to be special
    ActorPassive = 15000
}
/**END */

/** APIX BEGIN*/
public enum FloatType
{
    Value,
    Range,
    Curve
}
/**END */

public enum GloryBarEvents
{
    GloryAdded,
    NewLevel
}

/** APIX BEGIN*/
public enum Layers
{
    /// <summary>
    /// Numbers are Unity layer indices from 0 to 31 and must match the project's layer settings.
    /// Indices 3 and 6 to 13 have no name here.
    /// </summary>
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    Water = 4,
    UI = 5,
    Terrain = 14,
    Blocks = 15,
    Unit = 16,
    Orbs = 17,
    Ragdolls = 18,
    PickUps = 19,
    Valkyrie = 20,
    WeaponHitBox = 21,
    WeaponHitBoxRagdolls = 22,
    HitBox = 23,
    CameraWall = 24
}

/// <summary>
/// Used to check if object is on a layer. LayersMask.hasValue(..) because Layers are just numbers.
/// </summary>
public enum LayerMasks
{
    /// <summary>
    /// Each mask is 1 shifted by its layer index: Unit = 65536 = 1 &lt;&lt; 16, matching
    /// Layers.Unit. A GameObject is in a mask when (mask &amp; (1 &lt;&lt; gameObject.layer)) != 0.
    /// </summary>
    Default = 1,
    TransparentFX = 2,
    IgnoreRaycast = 4,
    Water = 16,
    UI = 32,
    /// <summary>
    /// Background and Foreground masks cover layers 8 to 13 and 27, which have no member in Layers.
    /// </summary>
    Background1 = 256,
    Background2 = 512,
    Background3 = 1024,
    Background4 = 2048,
    Background5 = 4096,
    Foreground1 = 8192,
    Foreground2 = 134217728,
    Terrain = 16384,
    Blocks = 32768,
    Unit = 65536,
    Orbs = 131072,
    Ragdolls = 262144,
    PickUps = 524288,
    Valkyrie = 1048576,
    WeaponHitBox = 2097152,
    WeaponHitBoxRagdolls = 4194304, 
    HitBox = 8388608,
    CameraWall = 16777216

}
/**END */

public enum MapPointEvents
{
    SpecialPointSpawned
}

public enum MessageBrainEvents
{
    StartSpeak,
    EndSpeak
}

/// <summary>
/// Multiples of 10 for each element for convenience and easier mapping.
/// </summary>
public enum MissionObjectiveEvents
{
    ObjectiveOpened = 10,
    ObjectiveClosed = 20,
    ActiveObjectiveAdded = 30
}

public enum OnScreenTimerEvents
{
    None                = 0,
    LastSecond          = 1000,
    LastSeconds5        = 2000,
    LastSeconds6        = 3000,
    LastSeconds10       = 4000,
    LastSeconds11       = 5000
}

public enum PlayerColorType
{
    Blue,
    Green,
    Red,
    Yellow
}

public enum PlayerMapEvents
{
    NoLevelsInDemo = 10,
    CheckpointDestroy = 20,
    ClanSwitchedOnMinipanel = 30,
    NewVikingUnlocked = 40,
    StartMoving = 50,
    StopMoving = 60,
    ZoomOut = 70,
    ZoomIn = 80,
    EnterUpgradeScreen = 90,
    BossUnlocked = 100
}

public enum ProjectileEvents
{
    /// <summary>
    /// HitGround is 0, so a default ProjectileEvents value reads as HitGround.
    /// </summary>
    HitGround,
    HitActor,
    LifetimeEnded,
    Parried,
    AboutToDestroy,
    Shoot,
    Reset,
    HitBlocks
}

/** APIX BEGIN*/
public enum RegionName
{
    None = 0, // Not possible to set it in inspector, won't show in available option
    INVALID = 0,

    /// <summary>
    /// Each region is its own bit, so regions can be combined in an int mask. DesertHard is 1
    /// &lt;&lt; 29, so only 1 &lt;&lt; 30 remains before the sign bit.
    /// </summary>
    VillageEasy = 1,
    VillageStandard = 2,
    VillageHard = 4,

    TrollCave = 8,

    TunelToForest = 16,

    ForestEasy = 32,
    ForestStandard = 64,
    ForestHard = 128,
    SpiderForest = 256,

    VolcanoEasy = 512,
    Story = 1024,
    Tutorial = 2048,
    VolcanoStandard = 4096,
    VolcanoHard = 8192,

    RoadToVolcano = 16384,

    Fafnir = 32768,

    PortalHub = 65536,

    RoadToWaterPortal_1 = 131072,
    WaterWorld_1_Easy = 262144,
    WaterWorld_1_Standard = 524288,
    WaterWorld_1_Hard = 1048576,

    RoadToWaterPortal_2 = 2097152,
    WaterWorld_2_Easy = 4194304,
    WaterWorld_2_Standard = 8388608,
    WaterWorld_2_Hard = 16777216,
    WaterWorld_2_PortalBoss = 33554432,

    RoadToDesert = 67108864,
    DesertEasy = 134217728,
    DesertStandard = 268435456,
    DesertHard = 536870912
}
/**END */

public enum RewiredButtonEvents
{
    Select,
    Deselect,
    Click
}

public enum RuneBoardEvents
{
    /// <summary>
    /// None is 1, not 0, so a default RuneBoardEvents value reads as RuneForged.
    /// </summary>
    RuneForged,
    None,
    BoardCompleted,
    EmptyForged,
    TabSwitched
}

/** APIX BEGIN*/
public enum SkillCategory
{
    Valkyrie,
    Viking,
    Board,
    Risk,
    GloriousEnemy,
    Potions
}


/// <summary>
/// What translation type really is used.
/// Please follow the convention and add any future changed to the end.
/// </summary>
public enum SkillDescriptionType
{
    None = 0,
    Chance = 1,
    Value = 2,
    ChanceValue = 3,
    ValueChance = 4,
    /// <summary>
    /// ValuePercent and ValuePercentMinusOne are implicitly 5 and 6.
    /// </summary>
    ValuePercent,
    ValuePercentMinusOne
}
/**END */

/// <summary>
/// Sorted by category that is displayed
/// </summary>
public enum Stat 
{
    /// <summary>
    /// Values are implicit, from Atk 0 to Vulnerability 19, so inserting a member renumbers every
    /// stat after it.
    /// </summary>
    Atk,                // directly to Viking attackPower
    Def,                // armor
    Luck,                     
    Hp,                 // directly to Viking health

    GloryGain,          // % multiplier
    GloryGive,          // % multiplier

    OrbDamage,           
    PossessionLevel,    // directly to UI and level gap check

    Healing,           
    OrbPullForce,               

    VikingStartingLevel,

    SeduceInfluence,
    Speed,               

    MaxStamina,         // directly to ValkyrieComponent.CurrentMaxStamina
    StaminaRegen,       // directly to ValkyrieComponent.CurrentStaminaRegen

    MovementDirection,

    ActorLevelingSpeed,
    VikingPotionDrop,

    CritChance,

    Vulnerability
}
/** APIX BEGIN*/
/// <summary>
/// ORDER MATTERS!
/// </summary>
public enum StunDuration
{
    /// <summary>
    /// Implicit values are Short 0, Long 1, VeryShort 2 and ExtremelyShort 3. The number does not
    /// rise with length, so comparing values says nothing about duration.
    /// </summary>
    Short,
    Long,
    VeryShort,
    ExtremelyShort
}
/**END */

public enum ValkyrieEvents
{
    /// <summary>
    /// No member is 0, so a default ValkyrieEvents value matches no name.
    /// </summary>
    Flirted = 1000,
    Seduced = 2000,
    VikingKilled = 3000,
    ActorKilled = 4000,
    SoulSent = 5000,
    FlirtedLevelTooLow = 6000,
    ScoredMultikill = 7000,
    Resuscitation = 8000,
    Resurrected = 9000,
    Died = 10000,
    SoulSentMastery = 11000,
    VikingSummonedNoMastery = 12000,
    WithWikingState = 13000,
    WithoutWikingState = 14000,
    SoulSentMasteryFemale = 15000,
    VikingSummonedNoMasteryFemale = 16000
}

/** APIX BEGIN*/
[System.Serializable]
[System.Flags]
public enum ActorState
{
    None = 0,
    CanBePossessed = 1,
    Possessed = 2,
    Berserk = 4
}

[System.Serializable]
[System.Flags]
public enum ActorType
{
    /// <summary>
    /// No member is 0, so an empty ActorType matches no name. Enemy | Viking is 5.
    /// </summary>
    Enemy = 1,
    Valkyrie = 2,
    Viking = 4,
    Destructible = 8,
    EnvironmentHazard = 16,
    Shrine = 32,
    Banner = 64,
    Follower = 128
}

[System.Serializable]
[System.Flags]
public enum CombatType
{
    None = 0,
    /// <summary>
    /// Melee | Ranged is 3 and marks both kinds.
    /// </summary>
    Melee = 1,
    Ranged = 2
}

public enum CreatureSize
{
    /// <summary>
    /// These are powers of two without the Flags attribute, so ToString prints a combined value as
    /// a plain number.
    /// </summary>
    Small = 1,
    Medium = 2,
    Large = 4,
    Giant = 8
}

public enum CreatureSubtype
{
    /// <summary>
    /// These are not bit flags. Trap 10 contains Green's bit 2, so a bit test for Green would also
    /// match Trap.
    /// </summary>
    White = 1,
    Green = 2,
    Blue = 4,
    Trap = 10,
    Barrel = 20,
    Bush = 25
}

[System.Flags]
public enum CreatureType
{
    Viking = 1,
    Dwarf = 2,
    Giant = 4,
    Destructible = 8,
    Environment = 16,
    Dragon = 32,
    Spider = 64,
    Valkyrie = 128,
    FriendlyDestructible = 256,
    EvilDestructible = 512
}

public enum CutsceneTiming
{
    BeforeLevel,
    AfterLevel
}

[System.Serializable]
[System.Flags]
public enum WalkMode
{
    Run = 1,
    Defence = 2,
    Sprint = 4,
    Walk = 8,
}

[System.Serializable]
[System.Flags]
public enum WalkState
{
    /// <summary>
    /// Right, Left and Idle are separate bits that the override bits can join. Right |
    /// OverrideFacing is 9.
    /// </summary>
    Right = 1,
    Left = 2,
    Idle = 4,
    OverrideFacing = 8,
    OverrideMovement = 16
}

[System.Serializable]
public enum GroundedMode
{
    Any,
    Grounded,
    NotGrounded
}
/**END */

public enum ComboFailReason
{
    NoStamina,
    NoUltiResource
}

public enum CoroutineState
{
    /// <summary>
    /// Ready is 0, the default for a new CoroutineState field.
    /// </summary>
    Ready,
    Running,
    Paused,
    Finished
}
