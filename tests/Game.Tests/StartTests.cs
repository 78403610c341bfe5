/*
 * Drives start-up from the menu scene: a new game with two configured players, continuing a saved
 * slot, taking the language from an environment variable, a fresh session id on each load, and the
 * demo end screen going back to the menu. Each test loads the menu with a frame count and captures
 * the log through Logged when messages matter. It then reads state back from GameProfileManager,
 * LobbyPlayersManager and the active scene.
 */
using System;
using System.Linq;
using GameGlobals;
using MideRel;
using Rewired;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    private static GameProfileManager Profiles => GameProfileManager.Instance;

    [Fact]
    public void MenuBeginsANewGameJoinsEveryPlayerAndGoesThroughLoadingToMap()
    {
        // Two input players are configured, so the lobby gets ids 0 and 1 and two profile names
        // are in use.
        ReInput.Configure(2);

        // Three frames on the menu are enough to create the slot-one profile, pass through the
        // loading screen and make Map the active scene.
        var log = Logged(() => Load(GameScenes.Menu, 3));

        Assert.Equal(ProfileAssets.Slot1, Profiles.gameProfile.profileName);
        Assert.Equal("GlobalGameProfile", Profiles.globalProfile.profileName);
        var lobby = LobbyPlayersManager.Instance.LobbyPlayers;
        Assert.Equal(new[] { 0, 1 }, lobby.Select(p => p.InputPlayer.id));
        // Lobby player 1 takes player profile 1 from the game profile.
        Assert.Same(Profiles.gameProfile.playerProfiles[1], lobby[1].profile);
        Assert.Equal(new[] { "Blue Valkyrie", "Green Valkyrie" }, Profiles.GetUsedProfileNames());
        Assert.Contains("New game profile GameSlot1", log);
        Assert.Contains("Loading scene Map", log);
        Assert.Contains("Loading screen loads Map", log);
        Assert.Equal("Map", CustomSceneManager.levelToLoadWithLoading);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ASlotOneGameSavedThroughGameProfileSaveIsContinuedOnTheNextStart()
    {
        Load(GameScenes.Menu, 3);
        Profiles.gameProfile.AddStoryStatus(ProfileAssets.Story("MetTheDwarf"));
        Profiles.gameProfile.valkyrieLevel = 3;
        // Save writes slot one, and EngineLoop.Reset then starts over, so the next menu load finds
        // that save and continues it with the same level and story status.
        Profiles.gameProfile.Save(null, null);

        EngineLoop.Reset();
        var log = Logged(() => Load(GameScenes.Menu, 3));

        Assert.True(Profiles.isContinueAvailable);
        Assert.Contains("Continuing game profile GameSlot1", log);
        Assert.Equal(3, Profiles.gameProfile.valkyrieLevel);
        Assert.True(Profiles.gameProfile.StoryStatusExists(ProfileAssets.Story("MetTheDwarf")));
        Assert.Same(Profiles.gameProfile.playerProfiles[0], LobbyPlayersManager.Instance.LobbyPlayers[0].profile);
    }

    [Fact]
    public void SteamLanguageChangesTheTexts()
    {
        // The variable is set before loading so the menu reads it on start, and the finally block
        // clears it so later tests run in the default language.
        Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "polish");
        try
        {
            var log = Logged(() => Load(GameScenes.Menu, 3));

            Assert.Contains("Steam language :polish", log);
            // The value "polish" maps to the language code "pl", and the profile names come out
            // translated.
            Assert.Equal("pl", LocalizationDictionary.I.CurrentLanguage.Language);
            Assert.Contains("Using profile name = Niebieska Walkiria", log);
        }
        finally
        {
            Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
        }
    }

    [Fact]
    public void EverySessionGetsItsOwnId()
    {
        Load(GameScenes.Menu, 3);
        // The id is read between two menu loads, and it must be non-empty and different after the
        // second load.
        var first = Profiles.sessionId;
        Load(GameScenes.Menu, 3);

        Assert.NotEqual(Guid.Empty, first);
        Assert.NotEqual(first, Profiles.sessionId);
    }

    [Fact]
    public void DemoEndScreenSwapsItsObjectsAndAnyButtonAfterTheDelayGoesBackToMenu()
    {
        Load(GameScenes.Menu, 5);
        // Marking the demo as over makes the splash screen swap its objects.
        Profiles.gameProfile.storyStatuses.Add(StoryStatus.DemoIsOver);
        var shown = new GameObject("The end");
        var hidden = new GameObject("Map hint");
        shown.SetActive(false);
        var screen = new GameObject("DemoSplashScreen").AddComponent<DemoSplashScreen>();
        screen.objectsToEnable = new[] { shown };
        screen.objectsToDisable = new[] { hidden };
        screen.buttonDelay = 0.5f;

        // This press comes before the 0.5 s delay has passed, so it swaps the objects but must
        // leave the next level at Map.
        ReInput.Press(0, "UICancel", false);
        Frames(1);
        Assert.True(shown.activeSelf);
        Assert.False(hidden.activeSelf);
        Assert.Equal("Map", CustomSceneManager.levelToLoadWithLoading);

        // Thirty frames is half a second at sixty frames a second and covers the delay. The next
        // press sets Menu as the level, and one more frame loads it.
        Frames(30);
        ReInput.Press(0, "UICancel", false);
        Frames(1);
        Assert.Equal("Menu", CustomSceneManager.levelToLoadWithLoading);
        Frames(1);
        Assert.Equal(GameScenes.Menu, SceneManager.GetActiveScene().name);
    }
}
