/*
 * Loads Spine skeleton data for a list of assets by splitting them into batches, each parsed by a
 * ThreadedJobLoadSkeleton, and sets IsInitialized once all batches finish. Init(list) drops assets
 * that are already loaded or duplicated, picks a job count from Jobs and the free slots, starts
 * one coroutine per batch and checks jobsLeft each frame. Each batch gathers binary streams or
 * strings, scales and atlases on the main thread, waits for its threaded job, then fills and
 * caches one asset per frame before freeing its slot. jobsLeft and jobsAvailable are shared by
 * overlapping Init calls.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using UnityEngine;
using Debug = UnityEngine.Debug;


public class SkeletonPreloading : MonoBehaviour
{
    public List<SkeletonDataAsset> Assets;
    private int jobsLeft;
    public bool IsInitialized { get; private set; }
    public int Jobs = 2;

    /// <summary>
    /// Loads each asset on the main thread, one per frame.
    /// </summary>
    IEnumerator Initialize(SkeletonDataAsset[] assets)
    {
        for (int i = 0; i < assets.Length; i++)
        {
            SkeletonDataAsset asset = assets[i];
            asset.GetSkeletonData(false);
            yield return null;
        }
    }


    List<SkeletonDataAsset> _dataAssets = new List<SkeletonDataAsset>();




    /// <summary>
    /// -100 marks slots not yet taken from Jobs. The first Init copies Jobs in, so later changes to
    /// Jobs have no effect.
    /// </summary>
    private int jobsAvailable = -100;
    public IEnumerator Init(List<SkeletonDataAsset> list)
    {
        IsInitialized = false;
        List<SkeletonDataAsset> assets = new List<SkeletonDataAsset>(list.Count);
        foreach (SkeletonDataAsset a in list)
        {
            if (a.IsLoaded)
            {
                continue;
            }
            if (assets.Contains(a))
            {
                continue;
            }
            assets.Add(a);
        }

        // Nothing left to load, so the call is initialized at once.
        if (assets.Count == 0)
        {
            IsInitialized = true;
            yield break;
        }
        Debug.LogFormat("SkeletonPreloading about to load: {0} assets", assets.Count);
        for (int i = 0; i < assets.Count; i++)
        {
            Debug.LogFormat("SkeletonPreloading about to load: {0}", assets[i].name);
        }
        if (jobsAvailable == -100)
        {
            jobsAvailable = Jobs;
        }
        int useJobs = 0;
        // No more jobs are started than there are assets. For example, Jobs 2 with 1 asset uses
        // one job. With every slot taken by an earlier call, one job is still started.
        if (jobsAvailable > assets.Count)
        {
            useJobs = assets.Count;
        }
        else
        {
            useJobs = Mathf.Max(jobsAvailable, 1);
        }
        jobsLeft += useJobs;
        jobsAvailable -= useJobs;
        // With 5 assets and 2 jobs: two batches of 2 (starting at 0 and 2) plus one leftover batch
        // of 1 at index 4. The extra batch takes a slot too, so jobsAvailable drops to -1 until
        // batches return their slots.
        int itemsPerThread = assets.Count / useJobs;
        int itemsLeft = assets.Count % useJobs;
        int start = 0;
        for (int i = 0; i < useJobs; i++)
        {
            StartCoroutine(Init(start, itemsPerThread, assets));
            start += itemsPerThread;
        }
        if (itemsLeft > 0)
        {
            jobsLeft++;
            jobsAvailable--;
            StartCoroutine(Init(start, itemsLeft,  assets));
        }
        // jobsLeft is shared, so this also waits for batches started by other overlapping Init
        // calls.
        while (jobsLeft > 0)
        {
            yield return null;
        }
        yield return null;
        IsInitialized = true;
        Debug.LogFormat("SkeletonPreloading finished to load: {0} assets", assets.Count);
    }


    /// <summary>
    /// Loads the assets in the Assets field.
    /// </summary>
    public IEnumerator Init()
    {
        yield return StartCoroutine(Init(Assets));
        yield return null;
    }

    /// <summary>
    /// Input slot i maps to assets[start + i], and the job's Output is read back in the same order.
    /// </summary>
    private IEnumerator Init(int start, int len, List<SkeletonDataAsset> assets)
    {


        ThreadedJobLoadSkeleton threaded = new ThreadedJobLoadSkeleton();
        threaded.ThreadPriority = System.Threading.ThreadPriority.Normal;
        threaded.IsBackground = false;
        threaded.ArrData = new List<Atlas[]>();
        threaded.IsBinary = new bool[len];
        threaded.Strings = new string[len];
        threaded.MemoryStreams = new System.IO.MemoryStream[len];
        threaded.Scales = new float[len];
        
        for (int i = 0; i < len; i++)
        {
            bool isB = threaded.IsBinary[i] = assets[start + i].IsBinary();
            if (isB)
            {
                threaded.MemoryStreams[i] = assets[start + i].GetMemoryStream();
            }
            else
            {
                threaded.Strings[i] = assets[start + i].GetString();
            }
            threaded.Scales[i] = assets[start + i].scale;
            threaded.ArrData.Add(assets[start + i].GetAtlasArr());
        }
        yield return StartCoroutine(threaded.StartAndWaitFor(null));
        yield return null;

        for (int i = 0; i < len; i++)
        {
            SkeletonDataAsset asset = assets[start + i];
            asset.FillStateDataWithInternal(threaded.Output[i]);
            asset.CacheAnimations();
            yield return null;
            _dataAssets.Add(asset);
        }
        yield return null;
        // Frees the slot so waiting Init calls can finish and later calls can use it.
        jobsLeft--;
        jobsAvailable++;
    }
}
