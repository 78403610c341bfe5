/*
 * Picks a random entry from Skins as the Spine skeleton's initial skin on Awake.
 */
using UnityEngine;

public class RandomizeSkin : MonoBehaviour
{
    public SkeletonAnimation Skeleton;
    [SpineSkin(dataField = "Skeleton")]
    public string[] Skins;

    private void Awake()
    {
        Skeleton.initialSkinName = Skins.RandomElement();
    }

    /// <summary>
    /// In the editor, fills an empty Skeleton from the children.
    /// </summary>
    private void OnValidate()
    {
        if (Skeleton == null)
        {
            Skeleton = GetComponentInChildren<SkeletonAnimation>();
        }
    }
}
