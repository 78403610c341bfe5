using UnityEngine;
using FancyScrollView;
using Rewired;

/// <summary>
/// Shared base for board tabs, holding the player and the owning manager.
/// </summary>
public class TabHandler : MonoBehaviour
{
    /// <summary>
    /// Sets after instantiation, player who is managed by this handler.
    /// </summary>
    public LobbyPlayer lobbyPlayer;

    /// <summary>
    /// Sets after instantiation, reference to owner of this handler.
    /// </summary>
    [HideInInspector]
    public BoardManager boardManager;
}
