/*
 * Keeps one manager alive across scenes. Once Init is called, it checks which of two save slots
 * exist, loads or creates the global profile, initializes achievements and then reports back
 * through a callback. Loading is a chain of ProfileBase callbacks, so the result action fires only
 * after every check and the final load have answered. A coroutine separately waits for Steam and
 * localization and switches to the Steam game language. The manager also tracks the names of
 * player profiles in use, raising events on changes, and resets progress held in the current
 * GameProfile, which CreateGameProfileInstance installs.
 */
using Rewired;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using MideRel;
using DFVAchievements;


public class GameProfileManager : MonoBehaviour
{
    public GameProfile gameProfile;
    public GlobalProfile globalProfile;

    public string slot1Name;
    public string slot2Name;
    public bool isContinueAvailable;

    public event EventHandler OnUsedProfilesAdded;
    public event EventHandler OnUsedProfilesRemoved;


    List<string> usedPlayerProfiles = new List<string>();

    private bool _initialized;
    /// <summary>
    /// Set once per manager in Awake, so a replacement manager gets a different id.
    /// </summary>
    public Guid sessionId;

   

    public GenericEvent SerializeCardsRequest = new GenericEvent();
    public GenericEvent SerializeVikingsRequest = new GenericEvent();

    public static GameProfileManager Instance { get; private set; }

    void Awake()
    {
        sessionId = Guid.NewGuid();
    }

    /// <summary>
    /// Clears both the singleton and the init guard so that a later manager can run Init again.
    /// </summary>
    public void DestroyManager()
    {
        Instance = null;
        _initialized = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Only the first call on a manager does anything; later calls return without ever invoking
    /// result. Instance is assigned here, not in Awake, so it stays unset until Init runs. A second
    /// initialized manager replaces the first after logging an error.
    /// </summary>
    public void Init(Action result, ConsoleUser cu)
    {
        if (_initialized)
        {
            return;
        }
        _initialized = true;

        Debug.LogFormat("Initializing GameProfileManager with player id {0}",cu.consolePlayerId);
        GameObject.DontDestroyOnLoad(this.gameObject);
        if (Instance != null)
        {
            Debug.LogError("Another GameProfile manager on scene");
        }
        Instance = this;
        LoadAllProfiles(result,cu);

    }

    void LoadAllProfiles(Action result,ConsoleUser consoleUser)
    {

        // The checks run strictly in sequence: slot 1, slot 2, the global file, then the global
        // load. isContinueAvailable becomes true if either slot exists and is never set back to
        // false here.
        ProfileBase.Exists(slot1Name, s1 =>
        {
            if (s1 == SaveFileExists.Exists)
            {
                isContinueAvailable = true;
            }
            ProfileBase.Exists(slot2Name, s2 =>
             {
                 if (s2 == SaveFileExists.Exists)
                 {
                     isContinueAvailable = true;
                 }
                 ProfileBase.Exists("GlobalGameProfile", r =>
                 {
                    // Recorded before loading because LoadProfile deletes a damaged file and then
                    // passes null, after which this Exists result is no longer available.
                    GameGlobals.Global.GlobalProfileDamaged = r == SaveFileExists.Damaged;

                    // LoadProfile passes null for a missing, damaged or wrong-version file, or
                    // when loading throws.
                    ProfileBase.LoadProfile<GlobalProfile>("GlobalGameProfile",profile =>
                    {
                        // Create new global profile
                        if (profile == null)
                        {
                            profile = new GlobalProfile();
                        }
                        Instance.globalProfile = profile;
                        // consoleUser is NonSerialized, so it is assigned after every load rather
                        // than read from the file.
                        Instance.globalProfile.consoleUser = consoleUser;
                        // Must follow the assignment above, because each achievement reads
                        // completed ids from globalProfile.
                        InitializeAchievements();
                        

                        if (result != null)
                        {
                            result();
                        }
            	    });
        	    });  		
             });
        });
    }


    /// <summary>
    /// Polls once per frame until both Steam and the localization dictionary are ready, then picks
    /// the locale matching the Steam game language. Steam names that differ from Unity's
    /// SystemLanguage names are mapped first, e.g. "brazilian" becomes "Portuguese". The name is
    /// then compared case-insensitively with each locale's LangCodeEnum. The first match wins, and
    /// with no match the language is left as it was.
    /// </summary>
    System.Collections.IEnumerator Start () {

        while (!SteamManager.Initialized)
        {
            yield return null;
        }
        while (LocalizationDictionary.I == null)
        {
            yield return null;
        }

        string steamLang = SteamApps.GetCurrentGameLanguage();
        Debug.Log("Steam language :"+steamLang);
        if (steamLang.ToLower().Equals("schinese"))
        {
            steamLang = SystemLanguage.ChineseSimplified.ToString();
        }
        else if (steamLang.ToLower().Equals("tchinese"))
        {
            steamLang = SystemLanguage.ChineseTraditional.ToString();
        }
        else if(steamLang.ToLower().Equals("brazilian"))
        {
            steamLang = SystemLanguage.Portuguese.ToString();
        }
        LocalizationData[] locales = LocalizationDictionary.I.AvailableLocalizationData;
        foreach (var d in locales)
        {
            if(d.LangCodeEnum.ToString().ToLower().Equals(steamLang.ToLower()))
            {
                LocalizationDictionary.I.ChangeLanguage(d.Language);
                break;
            }
        }
    }

    /// <summary>
    /// Needs an initialized Instance. Stamps the start time and empties the used-profile names for
    /// the new game.
    /// </summary>
    public static void CreateGameProfileInstance(GameProfile profile)
    {
        profile.GameStarts = DateTime.Now;
        GameProfileManager.Instance.gameProfile = profile;
        GameProfileManager.Instance.CleanUsedProfiles();
    }

    /// <summary>
    /// Stores profile.profileName, which is the localized text rather than the raw key. The list
    /// accepts duplicates, and the event's sender is the profile, with null args.
    /// </summary>
    public void AddUsedPlayerProfiles(PlayerProfile profile)
    {
        usedPlayerProfiles.Add(profile.profileName);

        if (OnUsedProfilesAdded != null)
        {
            OnUsedProfilesAdded(profile,null);
        }
        
    }

    /// <summary>
    /// Removes only the first matching name, and raises the event even when no name was found.
    /// </summary>
    public void RemoveUsedPlayerProfiles(PlayerProfile profile)
    {
        usedPlayerProfiles.Remove(profile.profileName);

        if (OnUsedProfilesRemoved != null)
        {
            OnUsedProfilesRemoved(profile, null);
        }
    }

    public void CleanUsedProfiles()
    {
        usedPlayerProfiles.Clear();
    }

    /// <summary>
    /// Returns the live list, so callers see later changes and any edit they make alters the
    /// manager's state.
    /// </summary>
    public List<string> GetUsedProfileNames()
    {
        return usedPlayerProfiles;
    }

    /// <summary>
    /// Player profiles are always reset first. Setting onlyPlayers skips the reset of cards, story,
    /// worlds, objectives, followers and other progress; without it, worldToLoad goes back to
    /// Starting.
    /// </summary>
    public void CleanGameProfile(bool onlyPlayers = false, bool keepSkills = false)
    {
        CleanPlayersProfile(keepSkills);

        if (!onlyPlayers)
        {
            this.gameProfile.unlockedCards = new string[] { };
            this.gameProfile.storyStatuses.Clear();
            this.gameProfile.worlds.Clear();
            this.gameProfile.activeObjectives.Clear();
            this.gameProfile.CutscenesAfterLevel = null;
            this.gameProfile.encountersFinishedDwarfCounter = 0;
            this.gameProfile.expSliderValue = 0;
            this.gameProfile.followers.Clear();
            this.gameProfile.LevelAfterCutscene = string.Empty;
            this.gameProfile.levelsToUpgrade = 0;
            this.gameProfile.storyStatuses.Clear();
            this.gameProfile.potionIndexes = null;
            this.gameProfile.valkyrieLevel = 0;
            this.gameProfile.worldToLoadAfterComplete = WorldToLoad.Empty;
            this.gameProfile.worldToLoad = WorldToLoad.Starting;
        }
    }

    /// <summary>
    /// Acts on the lobby players rather than gameProfile.playerProfiles, and also empties the
    /// current game profile's followers, so gameProfile must be set.
    /// </summary>
    public void CleanPlayersVikings()
    {
        var lobbyPlayers = LobbyPlayersManager.Instance.LobbyPlayers;
        
        for (int i = 0; i < lobbyPlayers.Count; i++)
        {
            var player = lobbyPlayers[i];
            player.profile.storedViking = new StoredViking();
        }
        GameProfileManager.Instance.gameProfile.followers = new List<StoredFollower>();

    }

    /// <summary>
    /// Replaces only each lobby player's current-level statistics; the accumulated gameStatistics
    /// are kept.
    /// </summary>
    public void CleanPlayersStatistics()
    {
        var lobbyPlayers = LobbyPlayersManager.Instance.LobbyPlayers;
        
        for (int i = 0; i < lobbyPlayers.Count; i++)
        {
            var player = lobbyPlayers[i];
            player.profile.levelStatistics = new LevelStatistics();
        }
    }

    /// <summary>
    /// For each player in the game profile, this closes the level statistics, adds them into
    /// gameStatistics, drops the stored viking and restores Valkyrie health to 1, meaning full.
    /// Without saveSkills, skills are cleared and stats zeroed, so GetPlayerLevel drops back to 1.
    /// </summary>
    void CleanPlayersProfile(bool saveSkills)
    {
        foreach (PlayerProfile player in gameProfile.playerProfiles)
        {

            player.storedViking = new StoredViking();
            player.levelStatistics.ReportLevelEnd();
            player.gameStatistics += player.levelStatistics;
            player.ValkyriaHpPercentage = 1f;
            
            if (!saveSkills)
            {
                player.skills.Clear();
                player.stats = new MideRel.Stats();
            }
        }
    }


    /// <summary>
    /// Only raises the request event; the serializing is done by whatever listens to
    /// SerializeCardsRequest.
    /// </summary>
    public void SerializeCards()
    {
        SerializeCardsRequest.Invoke();
    }

    public void SerializeVikings()
    {
        SerializeVikingsRequest.Invoke();
    }


    /// <summary>
    /// Always builds four new profiles from the first four names. names needs at least four entries
    /// or indexing throws, and any extra names are ignored.
    /// </summary>
    public PlayerProfile[] GetPlayerProfiles(string[] names)
    {
        var result = new PlayerProfile[4];
        for (int i = 0; i < 4; i++)
        {
            result[i] = new PlayerProfile(names[i]);
        }
        return result;
    }

    /// <summary>
    /// Each entry is initialized from the global profile's completed ids at the end of loading.
    /// </summary>
    public List<DFVAchievement> achievements = new List<DFVAchievement>();

    void Update()
    {
    }
    
    void OnDestroy()
    {
    }

    void InitializeAchievements()
    {
        foreach (var a in achievements)
        {
            // An achievement whose id is already in CompletedAchievements starts out complete.
            bool prevComplete = globalProfile.achievementStats.CompletedAchievements.Contains(a.id);
            a.Init(prevComplete);
        }
    }

    [SerializeField]
    RichPresence[] richPresenceLocales;

    public void SetRichStatus(string statusId)
    {
    }

}

/// <summary>
/// Holds a console user's id, UID and display name; the id defaults to -1 when none is given.
/// </summary>
public class ConsoleUser
{
    public int consolePlayerId;
    public string consolePlayerUID = string.Empty;

    private string _consolePlayerName = string.Empty;

    public ConsoleUser(int id = -1)
    {
        consolePlayerId = id;
    }

    public string consolePlayerName
    {
        get
        {
            return _consolePlayerName;
        }
        set
        {
            _consolePlayerName = value;
        }
    }
}
    /// <summary>
    /// Serializable so that Unity can store the richPresenceLocales array on the manager. Each
    /// entry pairs a presence id with a default text and per-locale texts.
    /// </summary>
    [Serializable]
    class RichPresence
    {
        public string richPresenceId;
        public string defaultPresence;
        [SerializeField]
        public RichPresenceLocales[] locales;
    }

    [Serializable]
    class RichPresenceLocales
    {
        public string localesId;
        public string localesPresence;
    }
