using System.Collections;
using MideRel;
using Rewired;
using UnityEngine;

/// <summary>
/// The game's start in the Menu scene: loads the profiles, continues slot 1's game or begins a new
/// one, joins every Rewired player to the lobby and goes through the Loading scene to the Map.
/// </summary>
public class GameStart : MonoBehaviour
{
    public GameProfileManager profileManager;

    IEnumerator Start()
    {
        // The lobby manager registers itself in its own Start.
        while (LobbyPlayersManager.Instance == null)
        {
            yield return null;
        }
        profileManager.Init(OnProfilesLoaded, new ConsoleUser());
    }

    void OnProfilesLoaded()
    {
        if (profileManager.isContinueAvailable)
        {
            ProfileBase.LoadProfile<GameProfile>(profileManager.slot1Name, Begin);
        }
        else
        {
            Begin(null);
        }
    }

    void Begin(GameProfile profile)
    {
        Debug.Log((profile == null ? "New game profile " : "Continuing game profile ") + profileManager.slot1Name);
        if (profile == null)
        {
            profile = new GameProfile(profileManager.slot1Name);
        }
        GameProfileManager.CreateGameProfileInstance(profile);
        // The clan picked on the clan panel is kept in the global profile; the game plays with it.
        ClanManager.Instance.SetClan(profileManager.globalProfile.selectedClan);

        // A Menu loaded again starts from an empty lobby, so each Rewired player joins once.
        LobbyPlayersManager.Instance.ClearLobbyPlayers();
        var players = ReInput.players.GetPlayers();
        for (int i = 0; i < players.Count && i < profile.playerProfiles.Length; i++)
        {
            LobbyPlayersManager.Instance.AddLobbyPlayer(players[i], profile.playerProfiles[i]);
        }
        GameGlobals.CustomSceneManager.LoadWithLoading("Map");
    }
}
