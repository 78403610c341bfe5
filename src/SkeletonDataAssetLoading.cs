using System.Collections.Generic;
using System.IO;
using Spine;

/// <summary>
/// The game's additions to SkeletonDataAsset that let SkeletonPreloading parse skeletons on worker
/// threads: the raw data is read here on the main thread, and the parsed data is filled in afterwards.
/// </summary>
public partial class SkeletonDataAsset
{
    private Dictionary<string, Animation> _animationCache;

    public bool IsLoaded
    {
        get { return skeletonData != null; }
    }

    /// <summary>
    /// Binary skeletons are exported as .bytes or .skel assets.
    /// </summary>
    public bool IsBinary()
    {
        return skeletonJSON != null && (skeletonJSON.name.EndsWith(".bytes") || skeletonJSON.name.EndsWith(".skel"));
    }

    public MemoryStream GetMemoryStream()
    {
        return new MemoryStream(skeletonJSON.bytes);
    }

    public string GetString()
    {
        return skeletonJSON.text;
    }

    public Atlas[] GetAtlasArr()
    {
        var atlases = new Atlas[atlasAssets.Length];
        for (int i = 0; i < atlasAssets.Length; i++)
        {
            atlases[i] = atlasAssets[i].GetAtlas();
        }
        return atlases;
    }

    public void FillStateDataWithInternal(SkeletonData data)
    {
        skeletonData = data;
        stateData = new AnimationStateData(data);
    }

    /// <summary>
    /// Keeps the parsed animations by name.
    /// </summary>
    public void CacheAnimations()
    {
        _animationCache = new Dictionary<string, Animation>();
        foreach (var animation in skeletonData.Animations)
        {
            _animationCache[animation.Name] = animation;
        }
    }
}
