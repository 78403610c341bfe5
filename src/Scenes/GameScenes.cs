using UnityEngine.SceneManagement;

namespace Scenes
{
    /// <summary>
    /// The game's scenes, built in code and registered under their names.
    /// </summary>
    public static class GameScenes
    {
        public const string Menu = "Menu";
        public const string Loading = "Loading";

        public static void RegisterAll()
        {
            SceneManager.RegisterScene(Menu, MenuScene.Build);
            SceneManager.RegisterScene(Loading, () => new UnityEngine.GameObject(Loading).AddComponent<LoadingScreen>());
            MapScene.Register();
            SceneManager.RegisterScene(UpgradeScene.Name, UpgradeScene.Build);
        }
    }
}
