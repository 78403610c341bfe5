/*
 * Weighted random pick over items whose Chance fields act as weights, with a luck value shifting
 * the draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ChanceItem<T>
{
    public T Item;
    [Range(0, 1)] public float Chance;
}

public static class ChanceItemExtensions
{
    public static T1 GetRandomByChance<T1, T2>(this List<T1> list, float luck) where T1 : ChanceItem<T2>
    {
        float sum = 0;
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            sum += item.Chance;
        }

        float value = UnityEngine.Random.Range(0f, sum);
        // With chances 0.5 and 0.5, a draw of 0.4 plus luck 0.3 gives 0.7, which picks the second
        // item.
        value += luck;
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            if (value <= item.Chance)
            {
                return item;
            }

            value -= item.Chance;
        }

        // Luck can push the value past every chance; the list must not be empty.
        return list[list.Count - 1];
    }
}
