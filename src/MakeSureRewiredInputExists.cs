/*
 * Looks up an object by its exact name, and only when none is found instantiates the prefab and
 * gives it that name.
 */
using UnityEngine;

public class MakeSureRewiredInputExists : MonoBehaviour
{
  public GameObject InputManagerPrefab;
  
	private void Start () 
    {
        GameObject input = GameObject.Find("Rewired Input Manager");
        if (input == null)
        {
            input = Instantiate(InputManagerPrefab);
            input.name = "Rewired Input Manager";
        }
	}
}
