/*
 * Builds the Menu scene in a fixed order: localization assets first, then the SteamManager, the
 * Rewired input holder, an EventSystem, the object pool and clan assets, with the profile objects
 * last.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Scenes
{
    /// <summary>
    /// The entry scene: the managers that live for the whole game.
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            LocalizationAssets.Build();
            new GameObject("SteamManager").AddComponent<SteamManager>();

            var inputManagerPrefab = EngineLoop.CreatePrefab("Rewired Input Manager");
            inputManagerPrefab.AddComponent<InputManager>();
            // The InputManager prefab is not placed in the scene. It is only handed to
            // MakeSureRewiredInputExists.
            new GameObject("MakeSureRewiredInputExists").AddComponent<MakeSureRewiredInputExists>().InputManagerPrefab = inputManagerPrefab;

            new GameObject("EventSystem").AddComponent<EventSystem>();
            MenuPool.Build();
            ClanAssets.Build();
            ProfileAssets.Build();
        }
    }
}
