/*
 * Once the game profile records the demo as over, this swaps one set of objects on and another
 * off. Then, after buttonDelay seconds, any button press from any lobby player loads the Menu
 * scene through the loading screen.
 */
using UnityEngine;

public class DemoSplashScreen : MonoBehaviour
{
    public GameObject[] objectsToDisable;
    public GameObject[] objectsToEnable;

    public float buttonDelay = 0;

    private bool _isDemo;
	// Use this for initialization
	void Start ()
	{
	    if (GameProfileManager.Instance.gameProfile.storyStatuses.Contains(StoryStatus.DemoIsOver))
	    {
            foreach (var go in objectsToEnable)
            {
                go.SetActive(true);
            }

            foreach (var go in objectsToDisable)
            {
                go.SetActive(false);
            }

            _isDemo = true;
	    }
	}

    void Update()
    {
        if (_isDemo) {
            // The delay counts down with scaled time every frame and keeps falling below zero
            // after it runs out.
            buttonDelay -= Time.deltaTime;

            if (buttonDelay < 0) {
                foreach (var player in LobbyPlayersManager.Instance.LobbyPlayers) {
                    if (player.InputPlayer.GetAnyButtonDown()) {
                        GameGlobals.CustomSceneManager.LoadWithLoading("Menu");
                    }
                }
            }
        }
    }
}
