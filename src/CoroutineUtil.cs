/*
 * Coroutine that waits a span of real time, checked each frame, so Time.timeScale has no effect.
 */
using UnityEngine;
using System.Collections;

public class CoroutineUtil
{
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
