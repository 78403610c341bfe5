/*
 * Instantiates the clan manager prefab at scene root when no ClanManager instance exists yet.
 */
using UnityEngine;

public class EnsureClanManagerExists : MonoBehaviour
{
    public GameObject prefab;
    void Awake()
    {
        if(ClanManager.Instance == null)
        {
            GameObject clanManager = Instantiate(prefab);
            clanManager.transform.parent = null;
        }
    }
}
