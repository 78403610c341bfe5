/*
 * Tests for LobbyPlayersManager after the Menu scene loads with ReInput configured for a given
 * number of players. They cover the four-player cap, profile release, player ids, controller
 * events, pad lighting and dead zones, and vibration. Logged captures the console so error
 * messages can be checked.
 */
using System.Collections.Generic;
using MideRel;
using Rewired;
using Rewired.ControllerExtensions;
using Scenes;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    private static LobbyPlayersManager Lobby => LobbyPlayersManager.Instance;

    [Fact]
    public void TheLobbyTakesFourPlayersAtMost()
    {
        // Five inputs are configured, but the loaded lobby holds only four players.
        ReInput.Configure(5);
        Load(GameScenes.Menu, 3);
        Assert.Equal(4, Lobby.LobbyPlayers.Count);

        LobbyPlayer fifth = null;
        // Adding a fifth player returns null, logs an error and takes no further profile.
        var log = Logged(() => fifth = Lobby.AddLobbyPlayer(ReInput.players.GetPlayer(4), new PlayerProfile("coregame.valkiriaName.red")));

        Assert.Null(fifth);
        Assert.Contains("Error: Jest juz 4 graczy", log);
        Assert.Equal(4, GameProfileManager.Instance.GetUsedProfileNames().Count);
    }

    [Fact]
    public void RemovingAPlayerReleasesItsProfileAndClearingKeepsTheProfiles()
    {
        ReInput.Configure(3);
        Load(GameScenes.Menu, 3);
        var left = new List<int>();
        Lobby.PlayerDisconnected.Add(p => left.Add(p.Id));

        // Removing the second player frees its profile, leaving the other two names in use.
        Lobby.RemoveLobbyPlayer(Lobby.LobbyPlayers[1]);
        Assert.Equal(new[] { "Blue Valkyrie", "Yellow Valkyrie" }, GameProfileManager.Instance.GetUsedProfileNames());
        // Re-adding through input 1 gives the player id 1 again.
        Assert.Equal(1, Lobby.AddLobbyPlayer(ReInput.players.GetPlayer(1), new PlayerProfile("coregame.valkiriaName.green")).Id);

        Lobby.ClearLobbyPlayers();
        Assert.Empty(Lobby.LobbyPlayers);
        // The first 1 comes from the removal. Clearing then reports 0, 2 and 1, in list order,
        // since the re-added player was appended last.
        Assert.Equal(new[] { 1, 0, 2, 1 }, left);
        // Clearing does not release profiles; all three stay in use.
        Assert.Equal(3, GameProfileManager.Instance.GetUsedProfileNames().Count);
    }

    [Fact]
    public void APadJoinsLitWithItsDeadZoneVibratesAndLeaves()
    {
        Load(GameScenes.Menu, 3);
        // The lobby is cleared so that player 0 joins fresh with the pad below.
        Lobby.ClearLobbyPlayers();
        var player = ReInput.players.GetPlayer(0);
        var light = new DualShock4Extension();
        var pad = new Joystick(3, "DualShock 4", 2, light);
        var connected = new List<Controller>();
        var leaving = new List<LobbyPlayer>();
        Lobby.ControllerConnected.Add(connected.Add);
        Lobby.ControllerPreDisconnected.Add(leaving.Add);

        ReInput.Connect(player, pad);
        var profile = new PlayerProfile("coregame.valkiriaName.red") { playerColor = new Color32(255, 128, 128, 255) };
        var joined = Lobby.AddLobbyPlayer(player, profile);

        Assert.Equal(new Controller[] { pad }, connected);
        Assert.True(joined.gamePad);
        // The pad's light is not the profile colour itself: it is full red at alpha 30.
        Assert.Equal(new Color32(255, 0, 0, 30), (Color32)light.lightColor);
        Assert.Equal(0.25f, pad.calibrationMap.GetAxis(1).deadZone);

        // A 0.8 vibration lasting 1 is started; the weaker request right after it leaves motor 1
        // reading 0.8.
        Lobby.Vibrate(new VibrationSetting { LeftMotorSpeed = 0.8f, Duration = 1f }, joined);
        Lobby.Vibrate(new VibrationSetting { LeftMotorSpeed = 0.3f, RightMotorSpeed = 0.6f }, joined);
        Assert.Equal(0.8f, pad.GetVibration(1));
        // After 61 frames a default setting leaves motor 0 at 0.5. Once vibrations are disabled
        // globally, a new request changes nothing.
        Frames(61);
        Lobby.Vibrate(new VibrationSetting(), joined);
        Assert.Equal(0.5f, pad.GetVibration(0));
        GameProfileManager.Instance.globalProfile.VibrationsEnabled = false;
        Lobby.Vibrate(new VibrationSetting { LeftMotorSpeed = 1f }, joined);
        Assert.Equal(0.5f, pad.GetVibration(0));

        // Disconnecting the pad raises ControllerPreDisconnected with the lobby player that owned
        // it.
        ReInput.Disconnect(player, pad);
        Assert.Equal(new[] { joined }, leaving);
    }
}
