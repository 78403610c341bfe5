/*
 * Tints every Spine skeleton slot named in the clan manager's slot list with one color.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class VikingSkeletonUtils
{
    public static void SetHairColor(SkeletonAnimation animation, Color color)
    {
        var slots = animation.Skeleton.Slots.Items;
        var count = animation.Skeleton.Slots.Count;

        var slotNames = ClanManager.Instance.VikingSlotsToColor;

        foreach (var slotName in slotNames)
        {
            var characterSlot = animation.Skeleton.FindSlot(slotName);
            // Names that match no slot are skipped.
            characterSlot?.SetColor(color);
        }
    }
}
