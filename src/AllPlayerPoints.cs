/*
 * Shows the summed collected glory of all lobby players in this object's UI Text, refreshed once
 * per second by a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AllPlayerPoints : MonoBehaviour
{
    private Text text;

    private void Start()
    {
        text = GetComponent<Text>();
        text.text = "0";
        StartCoroutine(LazyUpdate());
    }

    void Update()
    {
    }

    IEnumerator LazyUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // The sum restarts at zero on each pass, so the text shows 0 while no lobby manager
            // instance exists.
            var glory = 0;
            if (LobbyPlayersManager.Instance != null)
            {
                for (var j = 0; j < LobbyPlayersManager.Instance.LobbyPlayers.Count; j++)
                {
                    glory += LobbyPlayersManager.Instance.LobbyPlayers[j].profile.levelStatistics.collectedGlorry;
                }
            }

            text.text = glory.ToString();
        }
    }
}
