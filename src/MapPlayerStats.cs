/*
 * Fills a stats card for the lobby player at index playerId with that player's name, colour and
 * four stats, and hides the card when that player disconnects. Start hooks PlayerRemoved into the
 * manager's PlayerDisconnected list, and OnDisable unhooks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPlayerStats : MonoBehaviour
{
    public int playerId;
    public Text playerName;
    public Text stats;
    public Image frame;

    private LobbyPlayer player;

    void Start()
    {
        // Example: with two lobby players, cards with playerId 0 and 1 fill in and a card with
        // playerId 2 hides itself.
        if (LobbyPlayersManager.Instance.LobbyPlayers.Count > playerId)
        {
            var profile = LobbyPlayersManager.Instance.LobbyPlayers[playerId].profile;
            player = LobbyPlayersManager.Instance.LobbyPlayers[playerId];
            playerName.text = profile.profileName;
            frame.color = profile.playerColor;
            // The current text of stats is used as the format string, with {0} to {3} taking
            // attack, defence, hp and spirit in that order.
            stats.text = String.Format(stats.text, profile.stats.attack, profile.stats.defence, profile.stats.hp, profile.stats.spirit);
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        // Only a card with a player subscribes; OnDisable removes the handler.
        LobbyPlayersManager.Instance.PlayerDisconnected.Add(PlayerRemoved);
    }

    private void PlayerRemoved(LobbyPlayer removedPlayer)
    {
        // Matches by reference against the player captured in Start.
        if (player == removedPlayer)
        {
            gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (LobbyPlayersManager.Instance != null)
        {
            LobbyPlayersManager.Instance.PlayerDisconnected.Remove(PlayerRemoved);
        }
    }

}
