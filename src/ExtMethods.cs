/*
 * General extensions for transforms, game objects, lists and behaviours: a hierarchy path for
 * logs, layer assignment across a subtree, in-place shuffling, random picks, best- or
 * worst-scoring element selection, and delayed invocation through a coroutine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

public static class ExtMethods
{
    /// <summary>
    /// Buffer reused by SetLayerRecursively so calls do not allocate a new list; its contents are
    /// overwritten on each call.
    /// </summary>
    public static List<Transform> _transformListForSetLayers = new List<Transform>();

    public static string GetHierarchyForDebug(this Transform t)
    {
        StringBuilder builder = new StringBuilder();
        // Walks from the transform up to the root, giving e.g. "Hand <- Arm <- Player <- " with a
        // trailing separator.
        for (Transform temp = t; temp != null; temp = temp.parent)
        {
            builder.Append(temp.name);
            builder.Append(" <- ");
        }

        return builder.ToString();
    }

    public static void SetLayerRecursively(this GameObject obj, int layer)
    {
        // Includes inactive objects and the object itself, since its own Transform is among the
        // results.
        obj.GetComponentsInChildren(true, _transformListForSetLayers);
        for (int i = 0; i < _transformListForSetLayers.Count; i++)
        {
            _transformListForSetLayers[i].gameObject.layer = layer;
        }
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        var n = list.Count;
        while (n > 1)
        {
            // Fisher–Yates: the integer Random.Range excludes its upper bound, so k lies in 0..n-1
            // before n drops. With 3 items the last slot swaps with any of the 3, then slot 1
            // swaps with slot 0 or itself.
            int k = (Random.Range(0, n)) % n;
            n--;

            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static T RandomElement<T>(this T[] array)
    {
        // Needs a non-empty array; each index is equally likely.
        return array[Random.Range(0, array.Length)];
    }

    public static T RandomElement<T>(this IList<T> array)
    {
        return array[Random.Range(0, array.Count)];
    }

    public static T MaxElement<T>(this T[] array, Func<T, float?> getValue) where T : class
    {
        float maxValue = float.MinValue;
        int maxValueIndex = -1;
        for (int i = 0; i < array.Length; i++)
        {
            var item = array[i];
            var value = getValue(item);
            // Null scores are skipped. Only a strictly greater score replaces the best, so ties
            // keep the earliest index. An empty array or all-null scores yields null.
            if(value == null)
                continue;
            if (value.Value > maxValue)
            {
                maxValue = value.Value;
                maxValueIndex = i;
            }
        }

        if (maxValueIndex < 0)
        {
            return null;
        }

        return array[maxValueIndex];
    }

    public static T MaxElement<T>(this IList<T> array, Func<T, float?> getValue) where T : class
    {
        float maxValue = float.MinValue;
        int maxValueIndex = -1;
        for (int i = 0; i < array.Count; i++)
        {
            var item = array[i];
            var value = getValue(item);
            if(value == null)
                continue;
            if (value.Value > maxValue)
            {
                maxValue = value.Value;
                maxValueIndex = i;
            }
        }

        if (maxValueIndex < 0)
        {
            return null;
        }

        return array[maxValueIndex];
    }

    /// <summary>
    /// This mirrors MaxElement.
    /// </summary>
    public static T MinElement<T>(this IList<T> array, Func<T, float?> getValue) where T : class
    {
        float minValue = float.MaxValue;
        int minValueIndex = -1;
        for (int i = 0; i < array.Count; i++)
        {
            var item = array[i];
            var value = getValue(item);
            if(value == null)
                continue;
            // Strictly less, so the earliest of equal minimums wins.
            if (value.Value < minValue)
            {
                minValue = value.Value;
                minValueIndex = i;
            }
        }

        if (minValueIndex < 0)
        {
            return null;
        }

        return array[minValueIndex];
    }

    public static System.Collections.IEnumerator DelayedInvoke(this MonoBehaviour behaviour, float time, Action action)
    {
        // WaitForSeconds counts scaled time, and the coroutine ends without acting if the
        // behaviour is destroyed or its object deactivated first.
        yield return new WaitForSeconds(time);
        action();
    }
    public static void StartDelayedInvoke(this MonoBehaviour behaviour, float time, Action action)
    {
        behaviour.StartCoroutine(behaviour.DelayedInvoke(time, action));
    }

    public static System.Collections.IEnumerator DelayedInvoke<T>(this MonoBehaviour behaviour, float time, Action<T> action, T argument)
    {
        yield return new WaitForSeconds(time);
        action(argument);
    }
    
    public static void StartDelayedInvoke<T>(this MonoBehaviour behaviour, float time, Action<T> action, T argument)
    {
        behaviour.StartCoroutine(behaviour.DelayedInvoke(time, action, argument));
    }
}
