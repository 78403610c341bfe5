/*
 * Declares a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using Stopwatch = System.Diagnostics.Stopwatch;

public class RegionLoader : MonoBehaviour {

	
}
