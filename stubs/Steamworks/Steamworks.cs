// Stand-in for Steamworks.NET: remote storage kept as files under <persistentDataPath>/remote/,
// achievements recorded and logged, the game language from STEAM_LANGUAGE (else "english"),
// and SteamManager, initialized when it wakes.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        private static string Folder
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "remote");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        private static string PathOf(string fileName) => Path.Combine(Folder, fileName);

        /// <summary>
        /// Returns true whenever it returns; a failed write throws instead of giving false as
        /// Steamworks does.
        /// </summary>
        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            using (var stream = File.Create(PathOf(pchFile)))
            {
                stream.Write(pvData, 0, cubData);
            }
            return true;
        }

        public static int GetFileSize(string pchFile)
        {
            var info = new FileInfo(PathOf(pchFile));
            return info.Exists ? (int)info.Length : 0;
        }

        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            if (!File.Exists(PathOf(pchFile)))
            {
                return 0;
            }
            var bytes = File.ReadAllBytes(PathOf(pchFile));
            int count = Math.Min(cubDataToRead, bytes.Length);
            Array.Copy(bytes, pvData, count);
            return count;
        }

        public static bool FileExists(string pchFile) => File.Exists(PathOf(pchFile));

        public static bool FileDelete(string pchFile)
        {
            if (!File.Exists(PathOf(pchFile)))
            {
                return false;
            }
            File.Delete(PathOf(pchFile));
            return true;
        }
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> _achieved = new HashSet<string>();

        /// <summary>
        /// Accepts any name and returns true, with no earlier stats request and no check that the
        /// achievement exists; Steamworks gives false in those cases.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (_achieved.Add(pchName))
            {
                Debug.Log("Steam achievement: " + pchName);
            }
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = _achieved.Contains(pchName);
            return true;
        }

        /// <summary>
        /// Uploads nothing here; Steamworks sends the stored stats to its servers.
        /// </summary>
        public static bool StoreStats() => true;
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            var language = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
            return string.IsNullOrEmpty(language) ? "english" : language;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    private static SteamManager _instance;

    public static bool Initialized => _instance != null && _instance._initialized;

    private bool _initialized;

    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        _initialized = true;
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
