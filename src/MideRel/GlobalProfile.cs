/*
 * Defines the serializable save data: the global profile shared across games, per-player profiles
 * with their stored viking and statistics, stored followers and additive stat blocks.
 * LevelStatistics gathers one level's counters, plus per-viking damage, deaths and active time,
 * between ReportLevelStart and ReportLevelEnd. The + operator sums these records into lifetime
 * totals. Because Unity's serializer cannot store dictionaries, LevelStatistics flattens them into
 * parallel key and value lists before serializing and rebuilds them afterwards. NonSerialized
 * fields, such as the console user and the unlock flag, last only for the session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DFVAchievements;

namespace MideRel
{
    [Serializable]
    public class GlobalProfile : ProfileBase
    {
        public string LanguageCode = String.Empty;
        public bool VibrationsEnabled = true;
        public int UpgradePoints;
        public string TwitchUsername;
        public string TwitchOAuth;
        public string TwitchChannel;
        public bool TwitchAutoConnect;
        /// <summary>
        /// Serialized despite being private, and exposed as the live list DiscoveredVikings.
        /// </summary>
        [SerializeField] private List<VikingTypes> _availableVikings = new List<VikingTypes>();
        public List<string> unlockedClans = new List<string>();
        public float soundVolumeDb;
        public float musicVolumeDb;
        public int survivalHighScore;
        /// <summary>
        /// Not written to the save file, so it is false after every load.
        /// </summary>
        [NonSerialized]
        public bool LogoutForNewUser;
        /// <summary>
        /// Not saved; GameProfileManager assigns it after each load.
        /// </summary>
        [NonSerialized]
        public ConsoleUser consoleUser;
        public string selectedClan;
        /// <summary>
        /// Session-only flag, raised by DiscoverViking when a viking is new.
        /// </summary>
        [NonSerialized]
        public bool newVikingUnlocked;
        public AchievementStats achievementStats = new AchievementStats();
        
        
       
        
        /// <summary>
        /// The name matches the file GameProfileManager loads, and fileVersion equals
        /// currentVersion, so a saved default passes the version check in LoadProfile. New profiles
        /// start with the Iron clan selected and three vikings: warrior, archer and barbarian.
        /// </summary>
        public GlobalProfile()
        {
            profileName = "GlobalGameProfile";
            fileVersion = currentVersion;
            unlockedClans.Add("Iron");
             selectedClan = "Iron";
            _availableVikings.Add(VikingTypes.warrior); 
            _availableVikings.Add(VikingTypes.archer);
            _availableVikings.Add(VikingTypes.barbarian);
        }

        public List<VikingTypes> DiscoveredVikings
        {
            get { return _availableVikings; }
        }

        /// <summary>
        /// Adds each viking only once and raises the flag only for a new one; for example,
        /// discovering archer on a default profile changes nothing.
        /// </summary>
        public void DiscoverViking(VikingTypes viking)
        {
            if (!_availableVikings.Contains(viking))
            {
                newVikingUnlocked = true;
                _availableVikings.Add(viking);
            }
        }

        
        

    }

    /// <summary>
    /// Per-level combat counters for one player. GameProfileManager ends each level's record and
    /// adds it into the player's gameStatistics.
    /// </summary>
    [Serializable]
    public class LevelStatistics : ISerializationCallbackReceiver
    {
        /// <summary>
        /// The duration is held as ticks so it is stored as a plain long; levelDuration converts
        /// both ways.
        /// </summary>
        public long levelDurationTicks;

        public TimeSpan levelDuration
        {
            get { return new TimeSpan(levelDurationTicks); }
            set { levelDurationTicks = value.Ticks; }
        }

        public int successfullBlock;
        public int gettingHit;
        public int attacksMade;
        public int attacksHit;
        public int enemiesKilled;
        public int collectedGlorry;

        public int summonMastery;
        public int summonMasteryFailed;
        /// <summary>
        /// Total summon attempts, successful plus failed.
        /// </summary>
        public int summonMasterySum
        {
            get
            {
                return summonMasteryFailed + summonMastery;
            }
        }

        /// <summary>
        /// Per-viking totals keyed by viking type; the report methods never add an INVALID key.
        /// </summary>
        public Dictionary<VikingTypes, int> dmgArray = new Dictionary<VikingTypes, int>();
        public Dictionary<VikingTypes, TimeSpan> timeArray = new Dictionary<VikingTypes, TimeSpan>();
        public Dictionary<VikingTypes, int> dieArray = new Dictionary<VikingTypes, int>();

        /// <summary>
        /// Sum over all vikings; 0 when the dictionary is empty.
        /// </summary>
        public int damageSum
        {
            get
            {
                int result = 0;
                foreach (var v in dmgArray)
                {
                    result += v.Value;
                }
                return result;
            }
        }
        public TimeSpan timeSum
        {
            get
            {
                TimeSpan result = new TimeSpan();
                foreach (var v in timeArray)
                {
                    result += v.Value;
                }
                return result;
            }
        }

        public int dieSum
        {
            get
            {
                int result = 0;
                foreach (var v in dieArray)
                {
                    result += v.Value;
                }
                return result;
            }
        }

        /// <summary>
        /// These describe the interval currently being timed; MinValue means no interval is open.
        /// </summary>
        VikingTypes currentViking = VikingTypes.INVALID;
        DateTime currentVikingTime = DateTime.MinValue;
        DateTime levelStart;
        /// <summary>
        /// Guards ReportLevelStart so that repeated starts within one level neither wipe the
        /// counters nor move levelStart.
        /// </summary>
        bool ReadyToBeNew = true;

        public LevelStatistics()
        {
            dmgArray = new Dictionary<VikingTypes, int>();
            timeArray = new Dictionary<VikingTypes, TimeSpan>();
            dieArray = new Dictionary<VikingTypes, int>();
            currentViking = VikingTypes.INVALID;
            currentVikingTime = DateTime.MinValue;
        }

        /// <summary>
        /// Resets every counter and per-viking dictionary and records the start time, but only when
        /// the previous level has been ended; otherwise the call does nothing.
        /// </summary>
        public void ReportLevelStart()
        {
            if (ReadyToBeNew)
            {
                ReadyToBeNew = false;
                levelDurationTicks = 0;

                successfullBlock = 0;
                attacksMade = 0;
                attacksHit = 0;
                enemiesKilled = 0;
                summonMastery = 0;
                summonMasteryFailed = 0;

                dmgArray.Clear();
                timeArray.Clear();
                dieArray.Clear();
                collectedGlorry = 0;
                gettingHit = 0;

                levelStart = DateTime.Now;
            }
        }

        /// <summary>
        /// Closes any open viking interval first so its time lands in timeArray. It then measures
        /// the level from levelStart and lets the next ReportLevelStart reset the counters.
        /// </summary>
        public void ReportLevelEnd()
        {
            LeaveVikingTime();
            levelDuration = DateTime.Now - levelStart;
            ReadyToBeNew = true;
        }

        /// <summary>
        /// Percentage of attacks that hit, rounded up, and 0 when no attacks were made; for
        /// example, 1 hit in 3 attacks is 33.3, reported as 34.
        /// </summary>
        public int HitRatio
        {
            get
            {
                if (attacksMade == 0) return 0;
                return Mathf.CeilToInt(((float)attacksHit / (float)attacksMade) * 100f);
            }
        }

        /// <summary>
        /// Same rounding for summons: 3 successes and 1 failure give 75, and no attempts give 0.
        /// </summary>
        public int summoningMasteryRatio
        {
            get
            {
                if (summonMastery + summonMasteryFailed == 0) return 0;
                return Mathf.CeilToInt(((float)summonMastery / (float)(summonMastery + summonMasteryFailed)) * 100f);
            }
        }

        /// <summary>
        /// Adds dmg to the viking's running total, creating the entry on first report; INVALID is
        /// ignored.
        /// </summary>
        public void ReportVikingDmg(VikingTypes vikingType, int dmg)
        {
            if (vikingType == VikingTypes.INVALID)
                return;

            if (dmgArray.ContainsKey(vikingType))
            {
                dmgArray[vikingType] += dmg;
            }
            else
            {
                dmgArray.Add(vikingType, dmg);
            }
        }

        /// <summary>
        /// Starts timing a viking only when the type changes; reporting the same viking again keeps
        /// the original start. It does not bank the previous viking's interval, so LeaveVikingTime
        /// has to run before a switch for that time to be counted.
        /// </summary>
        public void ReportVikingTime(VikingTypes type)
        {
            if (currentViking != type)
            {
                currentViking = type;
                currentVikingTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Banks the open interval into the viking's total, as the elapsed time less 0.01 s, then
        /// clears the current viking. It does nothing when no interval is open or the viking is
        /// INVALID.
        /// </summary>
        public void LeaveVikingTime()
        {
            if (currentVikingTime != DateTime.MinValue)
            {
                if (currentViking == VikingTypes.INVALID)
                    return;

                var timeSpan = (DateTime.Now - currentVikingTime) - TimeSpan.FromSeconds(0.01f);

                if (timeArray.ContainsKey(currentViking))
                {
                    timeArray[currentViking] += timeSpan;
                }
                else
                {
                    timeArray.Add(currentViking, timeSpan);
                }
                currentVikingTime = DateTime.MinValue;
                currentViking = VikingTypes.INVALID;
            }
        }

        /// <summary>
        /// Counts one death for the viking, starting at 1 on its first death; INVALID is ignored.
        /// </summary>
        public void ReportVikingDied(VikingTypes type)
        {
            if (type == VikingTypes.INVALID)
            {
                return;
            }

            if (dieArray.ContainsKey(type))
            {
                dieArray[type]++;
            }
            else
            {
                dieArray.Add(type, 1);
            }
        }


        #region serializeCD

        /// <summary>
        /// Flattened copies of the three dictionaries: the key and value lists at the same index
        /// form one entry. They are rebuilt on every serialization.
        /// </summary>
        public List<VikingTypes> dmgArrayKey;
        public List<int> dmgArrayValues;

        public List<VikingTypes> timeArrayKey;
        public List<Int64> timeArrayValues;

        public List<VikingTypes> dieArrayKey;
        public List<int> dieArrayValues;


        /// <summary>
        /// Called by Unity before serializing; TimeSpan values are stored as tick counts.
        /// </summary>
        public void OnBeforeSerialize()
        {
            dmgArrayKey = new List<VikingTypes>();
            dmgArrayValues = new List<int>();

            timeArrayKey = new List<VikingTypes>();
            timeArrayValues = new List<Int64>();

            dieArrayKey = new List<VikingTypes>();
            dieArrayValues = new List<int>();

            foreach (var v in dmgArray)
            {

                dmgArrayKey.Add(v.Key);
                dmgArrayValues.Add(v.Value);
            }

            foreach (var v in timeArray)
            {
                timeArrayKey.Add(v.Key);
                timeArrayValues.Add(v.Value.Ticks);
            }

            foreach (var v in dieArray)
            {
                dieArrayKey.Add(v.Key);
                dieArrayValues.Add(v.Value);
            }
        }

        /// <summary>
        /// Rebuilds the dictionaries from the paired lists, which must have matching lengths; a
        /// repeated key would make Dictionary.Add throw. For example, timeArrayKey [warrior] with
        /// timeArrayValues [10000000] restores one second for warrior.
        /// </summary>
        public void OnAfterDeserialize()
        {
            dmgArray = new Dictionary<VikingTypes, int>();
            for (int i = 0; i < dmgArrayKey.Count; i++)
            {
                dmgArray.Add(dmgArrayKey[i], dmgArrayValues[i]);
            }

            timeArray = new Dictionary<VikingTypes, TimeSpan>();
            for (int i = 0; i < timeArrayKey.Count; i++)
            {
                timeArray.Add(timeArrayKey[i], new TimeSpan(timeArrayValues[i]));
            }

            dieArray = new Dictionary<VikingTypes, int>();
            for (int i = 0; i < dieArrayKey.Count; i++)
            {
                dieArray.Add(dieArrayKey[i], dieArrayValues[i]);
            }

        }


        #endregion

        /// <summary>
        /// Sums two records. The scalar counters are added field by field, and the per-viking
        /// dictionaries are merged key by key, with values added where a key appears in both. The
        /// result is not timing any viking and is ready for a new ReportLevelStart.
        /// </summary>
        public static LevelStatistics operator +(LevelStatistics A, LevelStatistics B)
        {
            var result = new LevelStatistics();

            result.levelDuration = A.levelDuration + B.levelDuration;
            result.successfullBlock = A.successfullBlock + B.successfullBlock;
            result.attacksMade = A.attacksMade + B.attacksMade;
            result.attacksHit = A.attacksHit + B.attacksHit;
            result.enemiesKilled = A.enemiesKilled + B.enemiesKilled;
            result.summonMastery = A.summonMastery + B.summonMastery;
            result.summonMasteryFailed = A.summonMasteryFailed + B.summonMasteryFailed;

            result.collectedGlorry = A.collectedGlorry + B.collectedGlorry;
            result.gettingHit = A.gettingHit + B.gettingHit;

            var newDmgArray = A.dmgArray;

            foreach (var v in B.dmgArray)
            {
                if (newDmgArray.ContainsKey(v.Key))
                {
                    newDmgArray[v.Key] += v.Value;
                }
                else
                {
                    newDmgArray.Add(v.Key, v.Value);
                }
            }
            result.dmgArray = newDmgArray;

            var newDieArray = A.dieArray;

            foreach (var v in B.dieArray)
            {
                if (newDieArray.ContainsKey(v.Key))
                {
                    newDieArray[v.Key] += v.Value;
                }
                else
                {
                    newDieArray.Add(v.Key, v.Value);
                }
            }
            result.dieArray = newDieArray;

            var newTimeArray = A.timeArray;

            foreach (var v in B.timeArray)
            {
                if (newTimeArray.ContainsKey(v.Key))
                {
                    newTimeArray[v.Key] += v.Value;
                }
                else
                {
                    newTimeArray.Add(v.Key, v.Value);
                }
            }
            result.timeArray = newTimeArray;

            return result;
        }
    }

    /// <summary>
    /// Per-player data kept in the game profile; DeathMatchPoint is not saved.
    /// </summary>
    [Serializable]
    public class PlayerProfile
    {
        [NonSerialized]
        public int DeathMatchPoint;

        [SerializeField]
        private string ValkyrieName;

        /// <summary>
        /// The setter stores a localization key and the getter returns its translation, so reading
        /// does not give back the value that was set. The getter returns "NoName" until
        /// LocalizationDictionary.I exists.
        /// </summary>
        public string profileName
        {
            get
            {
                if (LocalizationDictionary.I != null)
                {
                    return LocalizationDictionary.I.Get(ValkyrieName);
                }
                return "NoName";
            }
            set
            {
                ValkyrieName = value;
            }

        }

        public Color32 playerColor;

        public string valkiriaSkinName;

        public PlayerColorType colorType;

        /// <summary>
        /// Health as a fraction, where 1 means full, which is what CleanPlayersProfile resets it
        /// to.
        /// </summary>
        public float ValkyriaHpPercentage;

        public StoredViking storedViking;

        public List<string> skills;

        public Stats stats = new Stats();

        public LevelStatistics gameStatistics;

        public LevelStatistics levelStatistics;

        /// <summary>
        /// The level is one more than the number of skills; for example, two skills give level 3.
        /// </summary>
        public int GetPlayerLevel() { return skills.Count + 1; }

        public PlayerProfile(string name)
        {
            profileName = name;
            skills = new List<string>();
            gameStatistics = new LevelStatistics();
            levelStatistics = new LevelStatistics();
        }

        /// <summary>
        /// Same defaults as the named constructor, with the name key set to "empty".
        /// </summary>
        public PlayerProfile()
        {
            profileName = "empty";
            skills = new List<string>();
            gameStatistics = new LevelStatistics();
            levelStatistics = new LevelStatistics();

        }

    }

    /// <summary>
    /// A viking kept between levels; isVikingSet false, type INVALID and level -1 mark an empty
    /// slot.
    /// </summary>
    [Serializable]
    public class StoredViking
    {
        public bool isVikingSet;
        public VikingTypes VikingType = VikingTypes.INVALID;
        public int VikingLevel = -1;
        public Color32 VikingHairColor = Color.white;
        public float VikingHpPercentage;
        public int exp;
        public string name = string.Empty;
        public VikingSex Sex;

        public int enemiesKilledByActor;

        public int[] potionIDs;

        public StoredViking()
        {
            isVikingSet = false;
            VikingType = VikingTypes.INVALID;
            VikingLevel = -1;
            VikingHairColor = Color.white;
            VikingHpPercentage = 0;
            name = string.Empty;
            Sex = VikingSex.other;
            enemiesKilledByActor = 0;
        }

        /// <summary>
        /// Fills every field and marks the slot as set. potionIDs gets a copy of the list, so later
        /// changes to potions are not seen.
        /// </summary>
        public void SetStoredViking(VikingTypes type, int lvl, Color32 hairColor, float hpPercentage, int exp, string name, VikingSex sex,int enemiesKilled, List<int> potions)
        {
            isVikingSet = true;
            VikingType = type;
            VikingLevel = lvl;
            VikingHairColor = hairColor;
            VikingHpPercentage = hpPercentage;
            this.exp = exp;
            this.name = name;
            this.Sex = sex;
            this.enemiesKilledByActor = enemiesKilled;
            
            this.potionIDs = potions.ToArray();
        }

        /// <summary>
        /// Returns a new empty instance on each read, so callers never share one.
        /// </summary>
        public static StoredViking Empty
        {
            get { return new StoredViking(); }
        }

    }

    /// <summary>
    /// A follower kept between levels; level -1 marks it as unset until SetStored is called.
    /// </summary>
    [Serializable]
    public class StoredFollower
    {
        public int FollowerLevel = -1;
        public float FollowerHpPercentage;
        public string name = string.Empty;
        public string skinName = string.Empty;

        public StoredFollower()
        {
            FollowerLevel = -1;
            FollowerHpPercentage = 0;
            name = string.Empty;
        }

        public void SetStored(string name, int lvl, float hpPercentage, string skinName)
        {
            FollowerLevel = lvl;
            FollowerHpPercentage = hpPercentage;
            this.name = name;
            this.skinName = skinName;
        }

        /// <summary>
        /// Returns a new unset follower on each read.
        /// </summary>
        public static StoredFollower Empty
        {
            get { return new StoredFollower(); }
        }
    }

    /// <summary>
    /// Additive stat block; stamina and additionalSkills stay 0 in every constructor.
    /// </summary>
    [Serializable]
    public class Stats
    {
        public int hp;
        public int spirit;
        public int attack;
        public int defence;
        public int boardSteps;
        public int stamina;
        public int additionalSkills;
        public Stats(int hp, int spirit, int attack, int defence)
        {
            this.hp = hp;
            this.spirit = spirit;
            this.attack = attack;
            this.defence = defence;
            boardSteps = 0;
        }

        public Stats(int hp, int spirit, int attack, int defence, int boardSteps)
        {
            this.hp = hp;
            this.spirit = spirit;
            this.attack = attack;
            this.defence = defence;
            this.boardSteps = boardSteps;
        }

        public Stats()
        {
            hp = 0;
            spirit = 0;
            attack = 0;
            defence = 0;
            boardSteps = 0;
        }
        /// <summary>
        /// Returns a new block with all seven fields summed.
        /// </summary>
        public static Stats operator +(Stats A, Stats B)
        {
            var result = new Stats();

            result.attack = A.attack + B.attack;
            result.defence = A.defence + B.defence;
            result.hp = A.hp + B.hp;
            result.spirit = A.spirit + B.spirit;
            result.boardSteps = A.boardSteps + B.boardSteps;
            result.stamina = A.stamina + B.stamina;
            result.additionalSkills = A.additionalSkills + B.additionalSkills;

            return result;
        }

        /// <summary>
        /// Adds B to the attack, defence, hp and spirit of A itself and returns A, so the left
        /// operand changes; the other fields are untouched.
        /// </summary>
        public static Stats operator +(Stats A, int B)
        {
            A.attack += B;
            A.defence += B;
            A.hp += B;
            A.spirit += B;

            return A;
        }

        /// <summary>
        /// Builds one line per positive stat among attack, defence, hp and spirit, in that order,
        /// as "+value label"; zero or negative stats are left out. For example, attack 2 and hp 0
        /// give only the attack line. It needs LocalizationDictionary.I whenever a stat is
        /// positive.
        /// </summary>
        public override string ToString()
        {
            string result = string.Empty;
            
            if (attack > 0)
            {
                result += "+" + attack + " " + LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.attack") + Environment.NewLine;
            }

            if (defence > 0)
            {
                result += "+" + defence + " " + LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.defence") + Environment.NewLine;
            }

            if (hp > 0)
            {
                result += "+" + hp + " " + LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.health") + Environment.NewLine;
            }

            if (spirit > 0)
            {
                result += "+" + spirit + " " + LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.spirit") + Environment.NewLine;
            }

            return result;
        }
    }
}
