/*
 * Provides name-based save operations for profiles on top of SerializeManager: an existence check,
 * a load with a version check, a save with a date stamp, and a delete. Every operation reports
 * through a callback, and a profile's name is used unchanged as its file path.
 */
using System;
using UnityEngine;

namespace MideRel
{
    [Serializable]
    public class ProfileBase
    {
        /// <summary>
        /// Loaded files must carry this version; any other value is rejected as if no file existed.
        /// </summary>
        [NonSerialized]
        public static readonly int currentVersion = 2;
        public string profileName;
        public int fileVersion;
        public string saveDate;
        public string desc;

        public ProfileBase()
        {
        }

        /// <summary>
        /// Passes the loaded profile, or default(T) when the file is missing, damaged (and deleted
        /// first) or of another version, or when an exception reaches the catch. T must derive from
        /// ProfileBase for the version check. The catch covers only exceptions thrown before this
        /// call returns.
        /// </summary>
        public static void LoadProfile<T>(string profileName,Action<T> result)
        {
            try
            {
                Exists(profileName,(SaveFileExists e) =>
                {
                    if (e == SaveFileExists.Exists)
                    {
                        T profile;

                        SerializeManager.Instance.GetFileContent(GetPath(profileName),(string c) =>
                        {
                            profile = SerializeManager.Instance.LoadObjectFromFile<T>(c);
                            if ((profile as ProfileBase).fileVersion != currentVersion)
                            {
                                Debug.LogError("Error in loading save file: Wrong save version");
                                profile = default(T);
                            }

                            if (result != null)
                            {
                                result(profile);
                            }
                        });
                    }
                    else if (e == SaveFileExists.Damaged)
                    {
                        Delete(profileName, () =>
                        {
                            if (result != null)
                            {
                                result(default(T));
                            }
                        });
                    }
                    else
                    {
                        if (result != null)
                        {
                            result(default(T));
                        }
                    }
                });        
            }
            catch (System.Exception e)
            {
                Debug.LogError("Error in loading save file: " + e.Message);
                if (result != null)
                {
                    result(default(T));
                }    
            }
        }

        public static void Exists(string profileName, Action<SaveFileExists> result)
        {
            SerializeManager.Instance.Exists(GetPath(profileName), result);
        }

        /// <summary>
        /// saveDate is formatted in the current language's culture. desc takes the first save's
        /// date and then stays fixed, since it is no longer empty on later saves.
        /// </summary>
        public virtual void Save(Action result, Action failed)
        {
            Debug.Log("Profile saving, name: " + profileName + ", type: " + GetType().Name);
            var now = DateTime.Now;
            saveDate = now.ToString(LocalizationDictionary.I.CurrentLanguage.cultureInfo);
            if (string.IsNullOrEmpty(desc))
            {
                desc = saveDate;   
            }
            SerializeManager.Instance.StoreObjectToFile(this, GetPath(profileName), result,failed,desc);
        }

        /// <summary>
        /// Calls result without deleting when the file does not exist; an existing or damaged file
        /// is deleted first. result must not be null.
        /// </summary>
        public static void Delete(string profileName, Action result)
        {
            string path = GetPath(profileName);
            Exists(profileName, r =>
            {
                if (r == SaveFileExists.NotExists)
                {
                    result();
                }
                else
                {
                    SerializeManager.Instance.Delete(path, result);
                }
            });
        }

        public static string GetPath(string profileName)
        {
            return profileName;
        }
    }


}
