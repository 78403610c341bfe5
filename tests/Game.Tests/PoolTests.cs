/*
 * Exercises GameObjectPool warm-up in the menu, taking and returning pooled objects, the cap on
 * kept returns, splatter placement, and skeleton preloading. FramesUntil is shared with other
 * tests and runs frames until a condition holds or ten real seconds pass. WarmPool loads the menu
 * and waits for the pool to report Initialized. Idle counts the pool's inactive children whose
 * names start with an entry name, meaning the objects waiting to be taken.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BehaviorDesigner.Runtime;
using GameGlobals;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PoolTests : GameTest
{
    /// <summary>Runs frames until the condition holds; skeletons parse on worker threads, so this waits in real time.</summary>
    internal static void FramesUntil(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // Gives up silently after ten seconds; callers then assert the condition themselves.
        while (!done() && clock.Elapsed.TotalSeconds < 10)
        {
            Frames(1);
        }
    }

    private static GameObjectPool WarmPool()
    {
        Load(GameScenes.Menu);
        FramesUntil(() => GameObjectPool.I.Initialized);
        return GameObjectPool.I;
    }

    private static List<Transform> Idle(GameObjectPool pool, string name)
    {
        return pool.transform.Cast<Transform>().Where(t => t.name.StartsWith(name) && !t.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void WarmUpFillsEveryEntryAndReportsReadyOnlyAfterPreloading()
    {
        Load(GameScenes.Menu);
        var pool = GameObjectPool.I;
        // Right after the menu loads, the pool is not yet ready.
        Assert.False(pool.Initialized);

        FramesUntil(() => pool.Initialized);

        // After warm-up each entry holds its full count idle: 10 splatters and 4 sounds.
        Assert.Equal(10, Idle(pool, MenuPool.BloodSplatter).Count);
        Assert.Equal(4, Idle(pool, MenuPool.Sound).Count);
        Assert.All(pool.SkeletonPreloading.Assets, a => Assert.True(a.IsLoaded));
        Assert.Equal(3, pool.SkeletonPreloading.Assets[0].GetSkeletonData(true).Animations.Count);
        Assert.True(pool.ShaderCollection.isWarmedUp);
        // Warm-up also moves the behaviour manager under the pool.
        Assert.Same(pool.transform, BehaviorManager.instance.transform.parent);
    }

    [Fact]
    public void TakenObjectsComeBackResetAndAreRecalledBeforeADirectLoad()
    {
        var pool = WarmPool();
        var splatter = pool.GetObjectForType(MenuPool.BloodSplatter);
        Assert.True(splatter.activeSelf);
        // A taken object is active and detached from the pool.
        Assert.Null(splatter.transform.parent);
        splatter.transform.localScale = new Vector3(2, 2, 2);

        splatter.GetComponent<ResetBloodSplatter>().ReturnToPool();

        Assert.False(splatter.activeSelf);
        Assert.Same(pool.transform, splatter.transform.parent);
        // Returning an object reparents it under the pool, deactivates it and resets its scale to
        // (0.3, 0.3, 1), undoing the 2 set above.
        Assert.Equal(new Vector3(0.3f, 0.3f, 1), splatter.transform.localScale);

        var kept = pool.GetObjectForType(MenuPool.BloodSplatter);
        SceneManager.RegisterScene("Level", () => { });
        // A direct load with no loading scene. The pool recalls taken objects first, so kept
        // survives and all 10 splatters are idle again.
        CustomSceneManager.LoadWithLoading("Level", false);
        Frames(1);

        Assert.True(kept != null);
        Assert.Same(pool.transform, kept.transform.parent);
        Assert.Equal(10, Idle(pool, MenuPool.BloodSplatter).Count);
    }

    [Fact]
    public void TakeRefusesBeforeWarmUpAndForUnknownNamesAndOnlyPooledFromAnEmptyEntry()
    {
        Load(GameScenes.Menu);
        var pool = GameObjectPool.I;
        // Before warm-up, even a known name gives null.
        Assert.Null(pool.GetObjectForType(MenuPool.Sound));
        FramesUntil(() => pool.Initialized);
        Assert.Null(pool.GetObjectForType("Nothing"));

        for (int i = 0; i < 4; i++)
        {
            // With the second argument true only pooled objects are handed out, so the fifth sound
            // request gets null.
            Assert.NotNull(pool.GetObjectForType(MenuPool.Sound, true));
        }

        Assert.Null(pool.GetObjectForType(MenuPool.Sound, true));
        // Without it, an empty entry makes a fresh clone marked _not_pooled.
        Assert.Equal("SFX(Clone)_not_pooled", pool.GetObjectForType(MenuPool.Sound).name);
    }

    [Fact]
    public void AReturnPastFourTimesTheCountIsDestroyed()
    {
        var pool = WarmPool();
        // 42 splatters: the 10 pooled ones plus extras.
        var taken = Enumerable.Range(0, 42).Select(i => pool.GetObjectForType(MenuPool.BloodSplatter)).ToList();

        foreach (var go in taken)
        {
            go.GetComponent<ResetBloodSplatter>().ReturnToPool();
        }
        // One frame lets the destroyed object become null.
        Frames(1);

        // With a count of 10, returns are kept up to 41 idle objects; the 42nd return is
        // destroyed.
        Assert.Equal(41, Idle(pool, MenuPool.BloodSplatter).Count);
        Assert.True(taken[41] == null);
    }

    [Fact]
    public void SplatterIsPlacedOnTheGroundScaledAndTinted()
    {
        WarmPool();
        var spawner = new GameObject("Spawner").AddComponent<BloodSplatterSpawner>();
        spawner.splatterObjectPoolNames.Add(MenuPool.BloodSplatter);
        spawner.baseColor = new Color32(200, 100, 50, 255);
        spawner.ColorVMin = spawner.ColorVMax = 0.5f;
        spawner.sizeMin = spawner.sizeMax = 2;

        var splatter = spawner.GetSplatter(new Vector3(3, 4, 5));

        // The y is replaced by 0.005, while x and z are kept.
        Assert.Equal(new Vector3(3, 0.005f, 5), splatter.transform.position);
        // Size 2 scales the pooled (0.3, 0.3, 1) to (0.6, 0.6, 2).
        Assert.Equal(new Vector3(0.6f, 0.6f, 2), splatter.transform.localScale);
        // Value factor 0.5 halves each colour channel, 200, 100, 50 becoming 100, 50, 25, with
        // alpha kept at 255.
        Assert.Equal((Color)new Color32(100, 50, 25, 255), splatter.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void PreloadingSplitsMoreAssetsThanJobsAndSkipsLoadedOnes()
    {
        var preloading = new GameObject("Preloading").AddComponent<SkeletonPreloading>();
        var assets = Enumerable.Range(0, 5).Select(i => Skeleton("s" + i)).ToList();
        var loaded = Skeleton("loaded");
        var data = loaded.GetSkeletonData(false);
        assets.Add(loaded);
        // Seven entries: five fresh assets, one already loaded, and a repeat of the first.
        assets.Add(assets[0]);

        preloading.StartCoroutine(preloading.Init(assets));
        FramesUntil(() => preloading.IsInitialized);

        Assert.All(assets, a => Assert.True(a.IsLoaded));
        // The already loaded asset keeps the same data object, so it was not parsed again.
        Assert.Same(data, loaded.GetSkeletonData(false));
    }

    [Fact]
    public void SkeletonsAddedWhileTheWarmUpHoldsEveryJobStillLoad()
    {
        // Only two frames, so warm-up is likely still running when the extra skeleton is added.
        Load(GameScenes.Menu, 2);
        var extra = new List<SkeletonDataAsset> { Skeleton("extra") };
        var done = false;

        GameObjectPool.I.InitializeAdditionalEntries(extra, () => done = true);
        FramesUntil(() => done);

        Assert.True(extra[0].IsLoaded);
    }

    private static SkeletonDataAsset Skeleton(string name)
    {
        var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        asset.name = name;
        // Minimal skeleton JSON with one idle animation.
        asset.skeletonJSON = new TextAsset("{\"animations\": {\"idle\": {\"duration\": 1}}}");
        return asset;
    }
}
