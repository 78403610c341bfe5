/*
 * Destroys this game object each frame its x exceeds ograniczeniePrawe plus HowFar.
 */
using UnityEngine;

public class DestroyIfMovedPastFront : MonoBehaviour {

	public float HowFar;

	void Update ()
	{
		if (transform.position.x > GameGlobals.Global.ograniczeniePrawe + HowFar)
			Destroy(gameObject);
	}
}
