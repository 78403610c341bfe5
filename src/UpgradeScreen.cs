using UnityEngine;

/// <summary>
/// The upgrade screen: gives each lobby player a board, and once every board's player is done,
/// spends the pending upgrade and goes back to the map (which stored itself in the profile before
/// it loaded this screen).
/// </summary>
public class UpgradeScreen : MonoBehaviour
{
    public BoardCompositeManager boards;
    private bool _leaving;

    void Start()
    {
        var players = LobbyPlayersManager.Instance.LobbyPlayers;
        for (int i = 0; i < players.Count; i++)
        {
            boards.boards[i].GetComponent<BoardManager>().Init(players[i]);
        }
    }

    void Update()
    {
        if (_leaving || boards.boards.Exists(b => !b.GetComponent<BoardManager>().playerIsDone))
        {
            return;
        }
        _leaving = true;
        GameProfileManager.Instance.gameProfile.levelsToUpgrade--;
        GameGlobals.CustomSceneManager.LoadWithLoading("Map");
    }
}
