using GameGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene's component: loads the scene CustomSceneManager.LoadWithLoading asked for.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Loading screen loads " + CustomSceneManager.levelToLoadWithLoading);
        SceneManager.LoadSceneAsync(CustomSceneManager.levelToLoadWithLoading);
    }
}
