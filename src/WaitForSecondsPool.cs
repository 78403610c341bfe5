/*
 * Reuses WaitForSeconds objects grouped by their duration rounded to hundredths. New pops a stored
 * object or creates one, and Store pushes it back under the rounded key, so callers should pass
 * Store the same duration they gave New.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class WaitForSecondsPool{

	private static Dictionary<float, Stack<WaitForSeconds>> _pools = new Dictionary<float, Stack<WaitForSeconds>>();
	
	public static WaitForSeconds New(float duration){
		// For example, 0.256 becomes 25.6, rounds to 26 and gives 0.26, so 0.256 and 0.264 share
		// one stack.
		float rDuration = Mathf.Round(duration * 100) / 100;
		
		Stack<WaitForSeconds> pool = null;
		if(!_pools.TryGetValue(rDuration, out pool)) {
			pool = new Stack<WaitForSeconds>();
			_pools.Add(rDuration, pool);

			return new WaitForSeconds(rDuration);
		}

		if(pool.Count > 0) {
			return pool.Pop();	
		}
		
		return new WaitForSeconds(rDuration);
	}
	
	public static void Store(WaitForSeconds obj, float duration) {
        float rDuration = Mathf.Round(duration * 100) / 100;
        Stack<WaitForSeconds> pool = null;
		if(!_pools.TryGetValue(rDuration, out pool)) {
			pool = new Stack<WaitForSeconds>();
			_pools.Add(rDuration, pool);
		}

		pool.Push(obj);
	}
	
}
