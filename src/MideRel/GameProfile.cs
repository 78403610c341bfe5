/*
 * Holds one game save's state and does its save-time bookkeeping. GameProfile keeps unlocked
 * cards, player profiles, story statuses, world and map progress, followers and play time. Save
 * folds the time since GameStarts into the stored play time, writes a localized description and
 * then defers to the base save. Story statuses live in a HashSet that is not serialized, so the
 * serialization callbacks copy it to and from a list. WorldToLoad names a world and field,
 * WorldDetailesSerialized pairs a world name with its serialized map, and DeathMatchProfile holds
 * match settings kept out of the save.
 */
using MideRel;
using Roguelike;
using RogueFVikings;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MideRel
{
    /// <summary>
    /// Full information about game user is playing
    /// </summary>
    [Serializable]
    public class GameProfile : ProfileBase, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Names of cards player unlocked
        /// </summary>
        public string[] unlockedCards;

        /// <summary>
        /// Both constructors fill four default entries from localization keys when no array is
        /// given.
        /// </summary>
        public PlayerProfile[] playerProfiles;

        /// <summary>
        /// Obiekt przetrzymuje statusy fabularne z gry.
        /// </summary>
        [NonSerialized]
        public HashSet<string> storyStatuses;
        /// <summary>
        /// Serialized mirror of storyStatuses, filled before serialization and read back after it.
        /// </summary>
        [SerializeField]
        private List<string> storedStoryStatuses;
        /// <summary>
        /// Current world player is in
        /// </summary>
        [HideInInspector]
        public WorldToLoad worldToLoad;

        /// <summary>
        /// World to load after player completes this one
        /// </summary>
        [HideInInspector]
        public WorldToLoad worldToLoadAfterComplete;


        [NonSerialized]
        public LevelCutscene CutscenesAfterLevel;

        /// <summary>
        /// Level slider position
        /// </summary>
        public float expSliderValue;

        /// <summary>
        /// If player has valkyrie level upgrade available
        /// </summary>
        [NonSerialized]
        public bool thereIsLevelToUpgrade;

        public int valkyrieLevel;

        public int levelsToUpgrade;

        /// <summary>
        /// Ile razy zamordowano karlika (1 - grafika i fabula juz zrobiona)
        /// </summary>
        public int encountersFinishedDwarfCounter;

        [NonSerialized]
        public string LevelAfterCutscene = string.Empty;
        public List<string> activeObjectives = new List<string>();

        public string currentLevelClass;
        public string difficultyLevel;
        public string difficultyLevelKey;
        /// <summary>
        /// How many time ticks player was in game
        /// </summary>
        [SerializeField]
        private long _gamePlayTimeTick;

        [NonSerialized]
        public DeathMatchProfile deathMatchProfile = new DeathMatchProfile();

        /// <summary>
        /// Utworzenie komponentu i gry
        /// </summary>
        [NonSerialized]
        public DateTime GameStarts;

        /// <summary>
        /// Followers in all worlds
        /// </summary>
        public List<StoredFollower> followers = new List<StoredFollower>();

        /// <summary>
        /// Are we in roguelike mode
        /// </summary>
        public bool itsRoguelike;

        /// <summary>
        /// The world player dies
        /// </summary>
        public bool playersDied;

        public int[] potionIndexes;

        /// <summary>
        /// World State for every world
        /// </summary>
        public List<WorldDetailesSerialized> worlds = new List<WorldDetailesSerialized>();

        /// <summary>
        /// time game is played
        /// </summary>
        public TimeSpan GamePlayTime
        {
            get
            {
                // Play time is kept as a long tick count in a serialized field; each read builds a
                // new TimeSpan from it.
                return new TimeSpan(_gamePlayTimeTick);
            }
            set
            {
                _gamePlayTimeTick = value.Ticks;
            }
        }

        /// <summary>
        /// Creates a new save with the current file version and starts timing play from now. A
        /// given player-profile array is stored by reference, as is.
        /// </summary>
        public GameProfile(string profileName, PlayerProfile[] playerProfiles = null)
        {
            this.profileName = profileName;
            fileVersion = currentVersion;
            storyStatuses = new HashSet<string>();
            if (playerProfiles == null)
            {
                this.playerProfiles = new PlayerProfile[4];
                this.playerProfiles[0] = new PlayerProfile("coregame.valkiriaName.blue");
                this.playerProfiles[1] = new PlayerProfile("coregame.valkiriaName.green");
                this.playerProfiles[2] = new PlayerProfile("coregame.valkiriaName.yellow");
                this.playerProfiles[3] = new PlayerProfile("coregame.valkiriaName.red");
            }
            else
            {
                this.playerProfiles = playerProfiles;
            }
            worldToLoad = WorldToLoad.Starting;
            GameStarts = DateTime.Now;
        }

        /// <summary>
        /// The parameterless form sets the name NoName and file version 0; otherwise it matches the
        /// named constructor called with no players.
        /// </summary>
        public GameProfile()
        {
            profileName = "NoName";
            fileVersion = 0;
            playerProfiles = new PlayerProfile[4];
            playerProfiles[0] = new PlayerProfile("coregame.valkiriaName.blue");
            playerProfiles[1] = new PlayerProfile("coregame.valkiriaName.green");
            playerProfiles[2] = new PlayerProfile("coregame.valkiriaName.yellow");
            playerProfiles[3] = new PlayerProfile("coregame.valkiriaName.red");
            storyStatuses = new HashSet<string>();
            worldToLoad = WorldToLoad.Starting;
            GameStarts = DateTime.Now;
        }

        /// <summary>
        /// Linear search that returns the first world whose name is exactly equal, or null.
        /// </summary>
        public WorldDetailesSerialized GetWorld(string worldName)
        {
            for (int i = 0; i < worlds.Count; i++)
            {
                if (worlds[i].worldName == worldName)
                    return worlds[i];
            }
            return null;
        }

        /// <summary>
        /// Looks up the world named in worldToLoad; it logs and returns null when that is missing
        /// or has no name.
        /// </summary>
        public WorldDetailesSerialized GetWorld()
        {
            if (worldToLoad == null || string.IsNullOrEmpty(worldToLoad.worldName))
            {


                Debug.Log("GetWorld(), WorldToLoad is Empty, returning null");
                return null;
            }
            return GetWorld(worldToLoad.worldName);
        }

        /// <summary>
        /// A null status counts as absent.
        /// </summary>
        public bool StoryStatusExists(StoryStatus ss)
        {
            if (ss == null)
                return false;
            return storyStatuses.Contains(ss);
        }

        /// <summary>
        /// True only when every status is present; the loop stops at the first missing one, and an
        /// empty array gives true.
        /// </summary>
        public bool StoryStatusExists(StoryStatus[] ss)
        {

            bool exists = true;
            foreach (StoryStatus s in ss)
            {
                if (!StoryStatusExists(s))
                {
                    exists = false;
                    break;
                }
            }
            return exists;
        }

        /// <summary>
        /// Null is ignored, and the set drops duplicates.
        /// </summary>
        public void AddStoryStatus(StoryStatus ss)
        {
            if (ss != null)
                storyStatuses.Add(ss);
        }

        /// <summary>
        /// Example: GameStarts at 10:00 and Save at 10:30 add 30 minutes and move GameStarts to
        /// 10:30, so the next save adds only later time; without that reset, time would be counted
        /// twice.
        /// </summary>
        public override void Save(Action result, Action failed)
        {
            TimeSpan diference = DateTime.Now - GameStarts;
            GamePlayTime += diference;
            GameStarts = DateTime.Now;
            // The description holds play time, then difficulty; GetSlotDescription builds a longer
            // one from a file.
            desc = string.Format(LocalizationDictionary.I.Get("menu.game_slots.game_time"), GetGameTime()) + Environment.NewLine + LocalizationDictionary.I.Get(difficultyLevelKey);

            base.Save(result, failed);
        }



        /// <summary>
        /// Answers through result. An existing file that loads gives difficulty, play time and save
        /// date with true. A file that loads as null gives the corrupted-slot text with false. Any
        /// other existence answer gives null with false.
        /// </summary>
        public static void GetSlotDescription(string slotName, Action<string, bool> result)
        {
            Exists(slotName, e =>
            {
                if (e == SaveFileExists.Exists)
                {
                    //if there is a file

                    LoadProfile<GameProfile>(slotName, profile =>
                    {
                        if (profile != null)
                        {
                            string gameTime = profile.GetGameTime();
                            // The save date is wrapped in a rich-text size tag so it shows
                            // smaller.
                            string desc = LocalizationDictionary.I.Get(profile.difficultyLevelKey) + Environment.NewLine + string.Format(LocalizationDictionary.I.Get("menu.game_slots.game_time"), gameTime) + Environment.NewLine + "<size=23>" + profile.saveDate + "</size>";
                            result(desc, true);

                        }
                        else
                        {
                            string desc = LocalizationDictionary.I.Get("menu.game_slots.corrupted");
                            result(desc, false);
                        }

                    });
                }
                else
                {
                    result(null, false);
                }
            });
        }

        /// <summary>
        /// Counts unlocked map points across all worlds, skipping worlds that have no map.
        /// </summary>
        public int GetCompletedLevels()
        {
            int counter = 0;
            if (worlds != null)
            {
                foreach (WorldDetailesSerialized world in worlds)
                {
                    if (world.map != null)
                    {
                        foreach (MapPointSerialized mps in world.map.mapPoints)
                        {
                            if (mps.unlocked == true)
                                counter++;
                        }
                    }
                }
            }
            return counter;
        }

        public string GetGameTime()
        {
            TimeSpan span = GamePlayTime;

            // Whole days fold into hours so that play past a day still shows. Example: 1 day, 2
            // hours and 5 minutes give 26 hours and the text 26h 05m.
            int hours = 24 * span.Days + span.Hours;
            string hourstr = hours.ToString("00");
            string minstr = span.Minutes.ToString("00");


            return string.Format("{0}h {1}m", hourstr, minstr, span.Seconds.ToString("00"));
        }

        /// <summary>
        /// Copies the set into the serialized list, since the set itself is not serialized.
        /// </summary>
        public void OnBeforeSerialize()
        {
            storedStoryStatuses = storyStatuses.ToList();
        }

        /// <summary>
        /// Rebuilds the set from the list; entries repeated in the list collapse to one.
        /// </summary>
        public void OnAfterDeserialize()
        {
            storyStatuses.Clear();
            foreach (string st in storedStoryStatuses)
            {
                storyStatuses.Add(st);
            }
        }
    }

    /// <summary>
    /// World player is in
    /// </summary>
    [System.Serializable]
    public class WorldToLoad
    {
        public WorldToLoad(string worldName, string fieldName = null)
        {
            this.worldName = worldName;
            this.fieldName = fieldName;
        }

        public WorldToLoad()
        {
        }

        public string fieldName;
        public string worldName;

        /// <summary>
        /// Both static properties build a new instance on each access, so a caller can change the
        /// result without affecting others; Starting names World1 with no field.
        /// </summary>
        public static WorldToLoad Empty
        {
            get
            {
                return new WorldToLoad();
            }
        }

        public static WorldToLoad Starting
        {
            get
            {
                return new WorldToLoad("World1", null);
            }
        }
    }

    /// <summary>
    /// Not marked serializable, and the profile holds it in a NonSerialized field, so its settings
    /// reset with each new profile instance.
    /// </summary>
    public class DeathMatchProfile
    {
        public DeathMatchProfile(bool isChallangeMode = false)
        {
            this.isChallangeMode = isChallangeMode;
        }

        public bool IsResurrectionOn = true;
        public int WinsLimit = 4;
        public bool isChallangeMode;
        public bool isDeathMatch;

        public bool isSurvivalMode;
        public bool isFinished;
    }

    [Serializable]
    public class WorldDetailesSerialized
    {
        public WorldDetailesSerialized(string name, RogulikeMap.MapSerialized map)
        {
            worldName = name;
            this.map = map;
        }

        public string worldName;
        public RogulikeMap.MapSerialized map;
    }
}
