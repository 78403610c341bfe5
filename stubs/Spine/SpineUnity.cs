// Stand-in for spine-unity: SkeletonDataAsset (the asset half; the game's additions are in src),
// SkeletonAnimation, SkeletonRagdoll, the SpineSkin attribute and the slot colour extension.
using System;
using Spine;
using UnityEngine;

public partial class SkeletonDataAsset : ScriptableObject
{
    public Spine.Unity.AtlasAsset[] atlasAssets = new Spine.Unity.AtlasAsset[0];
    public float scale = 0.01f;
    public TextAsset skeletonJSON;
    private SkeletonData skeletonData;
    private AnimationStateData stateData;

    public SkeletonData GetSkeletonData(bool quiet)
    {
        if (skeletonData != null)
        {
            return skeletonData;
        }
        if (skeletonJSON == null)
        {
            if (!quiet)
            {
                Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
            }
            return null;
        }
        var atlases = Array.ConvertAll(atlasAssets, a => a.GetAtlas());
        skeletonData = new SkeletonJson(atlases) { Scale = scale }.ReadSkeletonData(new System.IO.StringReader(skeletonJSON.text));
        stateData = new AnimationStateData(skeletonData);
        return skeletonData;
    }

    public AnimationStateData GetAnimationStateData()
    {
        if (stateData == null)
        {
            GetSkeletonData(false);
        }
        return stateData;
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public string initialSkinName = "";
    public float timeScale = 1;
    public bool loop = true;
    public Skeleton skeleton;
    public Spine.AnimationState state;
    private string _animationName;

    public Skeleton Skeleton
    {
        get
        {
            Initialize(false);
            return skeleton;
        }
    }

    public string AnimationName
    {
        get { return _animationName; }
        set
        {
            _animationName = value;
            Initialize(false);
            if (state != null && !string.IsNullOrEmpty(value))
            {
                state.SetAnimation(0, value, loop);
            }
        }
    }

    public virtual void Awake()
    {
        Initialize(false);
    }

    public void Initialize(bool overwrite)
    {
        if (skeleton != null && !overwrite)
        {
            return;
        }
        var data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
        if (data == null)
        {
            return;
        }
        skeleton = new Skeleton(data);
        if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default")
        {
            skeleton.SetSkin(initialSkinName);
        }
        state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
    }

    private void Update()
    {
        // Only advances the animation time and never applies the state to the skeleton, unlike
        // spine-unity, which also poses the skeleton every frame.
        state?.Update(Time.deltaTime * timeScale);
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class SpineSkinAttribute : PropertyAttribute
{
    public string dataField = "";
}

namespace Spine.Unity
{
    public class AtlasAsset : ScriptableObject
    {
        public Atlas GetAtlas()
        {
            return new Atlas(name);
        }
    }

    public class SkeletonRagdoll : MonoBehaviour
    {
        public bool isActive { get; private set; }

        /// <summary>
        /// Only sets the flag, unlike spine-unity, which builds physics bodies for the bones.
        /// </summary>
        public void Apply()
        {
            isActive = true;
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.r = color.r;
            slot.g = color.g;
            slot.b = color.b;
            slot.a = color.a;
        }
    }
}
