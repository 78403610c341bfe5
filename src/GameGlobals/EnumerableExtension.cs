/*
 * Extension helpers for collections: picking a random element from any sequence and swapping two
 * list entries in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameGlobals
{
    public static class EnumerableExtension
    {
        public static T PickRandom<T>(this IEnumerable<T> source)
        {
            // Unity's integer Random.Range excludes its max, so the index spans 0 to Count-1; the
            // source is enumerated twice, once to count and once to index.
            return source.ElementAt(Random.Range(0, source.Count()));
        }

        public static List<T> Swap<T>(this List<T> list, int indexA, int indexB)
        {
            T tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
            return list;
        }
    }
}
