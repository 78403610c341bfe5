/*
 * Activates and initializes each BackgroundManager under this object, inactive ones included. With
 * more than one, every layer index keeps the layer of one randomly chosen manager and hides that
 * index in all the others.
 */
using UnityEngine;

public class BackgroundChooser : MonoBehaviour 
{
    private void Awake()
    {
        var backgrounds = GetComponentsInChildren<BackgroundManager>(true);

        for (int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].gameObject.SetActive(true);
            backgrounds[i].Init();
        }

        if (backgrounds.Length > 1)
        {
            for (int layerindex = 0; layerindex < backgrounds[0].Layers.Length; layerindex++)
            {
                // Integer Random.Range excludes its max, so this gives 0 to Length - 1.
                int backgroundindex = Random.Range(0, backgrounds.Length);
                for (int toDisable = 0; toDisable < backgrounds.Length; toDisable++)
                {
                    if (backgroundindex == toDisable)
                        continue;

                    backgrounds[toDisable].Layers[layerindex].Hide();
                }
            }
        }

    }
}
