/*
 * Scene-switching helper that resets the time scale before every load, plus static cheat flags
 * that all start false.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace GameGlobals
{
    public static class CustomSceneManager
    {

        public static string levelToLoadWithLoading = string.Empty;
        public static void LoadWithLoading(string levelName, bool withLoading = true)
        {
            MCTime.ResetTimeScale();
            Debug.Log("Loading scene " + levelName);
            // With loading, the target name is left in levelToLoadWithLoading and the scene named
            // Loading opens instead; nothing here clears that field.
            if (withLoading)
            {
                levelToLoadWithLoading = levelName;
                SceneManager.LoadSceneAsync("Loading");
            }
            else
            {
                // Without loading, the pool is told about the unload before the target scene is
                // requested.
                if (GameObjectPool.I != null)
                {
                    GameObjectPool.I.InvokeAboutToUnloadTheScene();
                }
                SceneManager.LoadSceneAsync(levelName);
            }
        }
    }

    public static class Cheats
    {
        public static bool recording = false;
        public static bool godMode = false;
        public static bool levelUnlocking = false;
        public static bool valkiriaTimeoutMode = false;
    }
}
