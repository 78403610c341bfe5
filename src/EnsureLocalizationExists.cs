/*
 * Spawns the localization dictionary prefab at the scene root during Awake whenever no
 * LocalizationDictionary.I instance exists yet.
 */
using UnityEngine;

public class EnsureLocalizationExists : MonoBehaviour
{
    public GameObject LocalizationDictionaryPrefab;

    private void Awake()
    {
        if (LocalizationDictionary.I == null)
        {
            GameObject g = Instantiate(LocalizationDictionaryPrefab);
            g.transform.parent = null;
        }
    }
}
