/*
 * A SkeletonAnimation whose empty Awake skips the base setup.
 */
using Spine;
using UnityEngine;

public class UISkeletonAnimation : SkeletonAnimation
{
    public override void Awake()
    {
    }
}
