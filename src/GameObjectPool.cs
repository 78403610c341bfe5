/*
 * Keeps stacks of ready-made prefab copies, keyed by entry name, so callers can take and return
 * GameObjects instead of instantiating and destroying them. Awake registers the single instance,
 * merges entries from the inspector, ObjectPoolData assets and providers, and starts a coroutine
 * that fills each entry in roughly 8 ms slices per frame, waits for skeleton preloading, then sets
 * the initialized flag. Takers pop from an entry's stack or get an unpooled copy, and PoolObject
 * pushes objects back and adjusts each entry's RuntimeCount. Extend and ExtendCoroutine grow
 * requested entries and empty those extended before but not requested again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Profiling;
using System.Collections;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Spine.Unity;


/// <summary>
/// A singleton MonoBehaviour that acts as a pool for instantiating prefabs.
/// </summary>

public class GameObjectPool : MonoBehaviour {
    #region statics

    /// <summary>
    /// Single live pool, set in Awake and cleared in OnDestroy; other components reach the pool
    /// through it.
    /// </summary>
    public static GameObjectPool I { get; private set; }

    [Serializable]
    public class ObjectPoolEntry
    {
        [SerializeField]
        public string Name;
        [SerializeField]
        public GameObject Prefab;
        [SerializeField]
        public int Count;
        [HideInInspector]
        internal Stack<GameObject> pool;
        /// <summary>
        /// -1 means not yet set, so RuntimeCount falls back to Count on its first read.
        /// </summary>
        int _runtimeCount = -1;
        [SerializeField]
        public bool WarnTooManyInPool = true;
        /// <summary>
        /// When true, returned objects are deactivated and GetObjectForType reactivates them; when
        /// false, they stay active while idle.
        /// </summary>
        [SerializeField]
        public bool DeactivateInPool = true;

        /// <summary>
        /// Called by Initialize so that a count grown by PoolObject or Extend, or zeroed by
        /// ShrinkBack, starts again from Count.
        /// </summary>
        public void ResetRuntimeCount()
        {
            _runtimeCount = Count;
        }

        /// <summary>
        /// Current target size of the pool: PoolObject grows it for small pools, Extend raises it
        /// and ShrinkBack sets it to 0.
        /// </summary>
        public int RuntimeCount
        {
            get
            {
                if (_runtimeCount < 0)
                {
                    _runtimeCount = Count;
                }

                return _runtimeCount;
            }
            set
            {
                _runtimeCount = value;
            }
        }
    }


    class ExtensionInstance
    {
        public ObjectPoolEntry entry;
        public GameObject instance;
    }

    /// <summary>
    /// Deferred work in ExtendCoroutine, where Count is the number of copies still to instantiate
    /// for Entry.
    /// </summary>
    class InstanceEntryRecord
    {
        public string PrefabName;
        public GameObject Prefab;
        public ObjectPoolEntry Entry;
        public int Count;
        public bool SkeletonLoaded;
    }

    /// <summary>
    /// Implemented by assets in ObjectPoolEntryProviders; Awake appends the entries they return to
    /// the skeleton entry list.
    /// </summary>
    public interface IObjectPoolEntryProvider
    {
        List<ObjectPoolEntry> GetEntries();
    }

    #endregion

    public SharedGlobals SharedGlobals;
    public ScriptableObject[] ObjectPoolEntryProviders;


    /// <summary>
    /// Entries set in the inspector, initialized ahead of the AdditionalPools entries.
    /// </summary>
    public ObjectPoolEntry[] Entries;
    public ObjectPoolData[] AdditionalPools; //we might have db data, we should use it

    public ObjectPoolData[] AdditionalSkeletonPools;

    public SkeletonPreloading SkeletonPreloading;
    public ShaderVariantCollection ShaderCollection;
    
    bool _initialized;
    /// <summary>
    /// Entries keyed by the Name they had when Initialize registered them; every lookup goes
    /// through GetEntry on this dictionary.
    /// </summary>
    Dictionary<string, ObjectPoolEntry> _dict = new Dictionary<string, ObjectPoolEntry>();
    List<IObjectPoolEntryProvider> providers = new List<IObjectPoolEntryProvider>();

    /// <summary>
    /// Every non-skeleton entry known at startup, kept so LazyInitializeEntry can find an entry by
    /// name.
    /// </summary>
    List<ObjectPoolEntry> allEntries;

    List<ObjectPoolEntry> allSkeletonEntries = new List<ObjectPoolEntry>(128);

    /// <summary>
    /// Raised by InvokeAboutToUnloadTheScene; objects that were taken out subscribe to it so they
    /// can return themselves.
    /// </summary>
    public GenericEvent AboutToUnloadTheScene = new GenericEvent();

    /// <summary>
    /// Cached root transform, under which idle pooled objects are parented.
    /// </summary>
    Transform Transform;

    #region cachedComponents

    /// <summary>
    /// Finds the IResetable component of a GameObject for the Init and OnTakenFromPool calls;
    /// PoolObject also removes destroyed objects from it.
    /// </summary>
    ComponentCache<IResetable> _componentCache = new ComponentCache<IResetable>();

    #endregion

    public bool Initialized { get { return _initialized; } }

    //extend and shrink
    public bool Extending { get; protected set; }
    /// <summary>
    /// Keys requested by the last Extend or ExtendCoroutine; the next call shrinks any of these
    /// that it does not request again.
    /// </summary>
    List<string> _extendedEntries = new List<string>();

    /// <summary>
    /// Second half of GetObjectForTypeButDontActivate: detaches the object, activates it regardless
    /// of DeactivateInPool, and runs OnTakenFromPool.
    /// </summary>
    public GameObject ActivateGameObject(GameObject pooledObject)
    {
        pooledObject.transform.parent = null;
        pooledObject.SetActive(true);

        var resetRecipient = _componentCache.Get(pooledObject);
        if (resetRecipient != null)
        {
            resetRecipient.OnTakenFromPool ();
        }

        return pooledObject;
    }

	public void LoadRegionData(RegionName regionName)
	{}

	void Awake() {
        if (I != null)
        {
            Debug.LogError("More Than one GameObjectPool in the scene");
            gameObject.SetActive (false);
            return;
        }
        
        I = this;



        Transform = transform;
        // Moved to the scene root, because DontDestroyOnLoad only applies to root GameObjects.
        Transform.parent = null;
        DontDestroyOnLoad(gameObject);

        // setup provider scriptable objects
        {
          foreach (var provider in ObjectPoolEntryProviders)
          {
            providers.Add(provider as IObjectPoolEntryProvider);
          }
        } // end block

        // Sizes allEntries to hold the inspector entries plus every AdditionalPools entry; the
        // list is then allocated at twice that capacity.
        int allEntriesCount = Entries.Length;
        for (int i = 0; i < AdditionalPools.Length; ++i)
        {
            allEntriesCount += AdditionalPools[i].Entries.Count;
        }

        allEntries = new List<ObjectPoolEntry>(allEntriesCount * 2);
        allEntries.AddRange(Entries);
        for (int i = 0; i < AdditionalPools.Length; ++i)
        {
            allEntries.AddRange(AdditionalPools[i].Entries);
        }

        // Skeleton entries come from AdditionalSkeletonPools and from providers, and they are
        // initialized after all regular entries.
        for (int i = 0; i < AdditionalSkeletonPools.Length; ++i)
        {
            allSkeletonEntries.AddRange(AdditionalSkeletonPools[i].Entries);
        }

        // collect skeleton from providers
        {
          for (int i = 0; i < providers.Count; i++)
          {
            allSkeletonEntries.AddRange (providers[i].GetEntries());
          }
        } // end block

        // The pool is unusable until this coroutine sets _initialized, and shader warm-up waits
        // for its callback.
        StartCoroutine(Initialize(allEntries, allSkeletonEntries, SkeletonPreloading.Assets, OnInitialLoadingFinished));
        StartCoroutine(IncreaceTempAllocator());
        
        SharedGlobals.Init();
    }

    void OnInitialLoadingFinished()
    {
        ShaderCollection.WarmUp();
    }


    /// <summary>
    /// Waits one frame, then requests double the current temp allocator size, so a size of N
    /// becomes 2N; above the threshold it leaves the size alone.
    /// </summary>
    IEnumerator IncreaceTempAllocator()
    {
        yield return null;

        uint stackAllocatorSize = Profiler.GetTempAllocatorSize();

        if (stackAllocatorSize > 134217729)
            yield break; // for some reason changing the temp alocator size here breaks spine on windows 32, it has nothing to do with size increaces, just changing it at all.


        uint newAllocatorSize = stackAllocatorSize * 2;
        Profiler.SetTempAllocatorRequestedSize(newAllocatorSize);

        yield return null;

        Debug.LogFormat("Allocator size increased: {0}", newAllocatorSize);

        yield return null;
    }
    


    /// <summary>
    /// Registers one entry and fills its stack with RuntimeCount copies. A duplicate Name is logged
    /// and skipped entirely, while a null prefab leaves the entry registered with an empty stack,
    /// which GetObjectForType later reports.
    /// </summary>
    void Initialize(ObjectPoolEntry entry, Action callback = null)
    {
        if (_dict.ContainsKey(entry.Name))
        {
            Debug.LogErrorFormat("An element with the same key already exists in the pool: {0}", entry.Name);
            return;
        }

        entry.ResetRuntimeCount();
        _dict.Add(entry.Name, entry);
        entry.pool = new Stack<GameObject>(entry.RuntimeCount);

        var prefab = entry.Prefab;

        if (prefab == null)
        {
            Debug.LogErrorFormat("GameObjectPool.Initialize Prefab is null for: {0}", entry.Name);
            return;
        }

        // The dictionary key stays the Name used above, but from here on the entry's Name matches
        // the prefab, and Extend uses this name for new instances.
        entry.Name = prefab.name;

        var prefabName = prefab.name;

        for (int i = 0; i < entry.RuntimeCount; i++)
        {
            this.AddInstanceToEntry(prefabName, prefab, entry);
        }
    }

    /// <summary>
    /// Same creation steps as AddInstanceToEntry, but the copy is returned to the caller instead of
    /// being pushed onto a stack.
    /// </summary>
    GameObject PrepareInstance(string prefabName, GameObject prefab)
    {
        GameObject tmp = Instantiate(prefab);
        tmp.name = prefabName;

        var resetRecipient = _componentCache.Get(tmp);

        if (resetRecipient != null)
        {
            resetRecipient.Init();
        }

        return tmp;
    }

    void AddInstanceToEntry(string prefabName, GameObject prefab, ObjectPoolEntry entry)
    {
        // Renamed to the prefab name so pooled copies do not carry the clone suffix that
        // Instantiate adds; Init runs once per copy, before the copy first enters the stack.
        GameObject tmp = Instantiate(prefab);
        tmp.name = prefabName;

        var resetRecipient = _componentCache.Get(tmp);

        if (resetRecipient != null)
        {
            resetRecipient.Init();
        }

        PoolObject(prefabName, tmp, entry);
    }

    /// <summary>
    /// Synchronous variant that registers every entry in one call and marks the pool initialized at
    /// once.
    /// </summary>
    void Initialize(ObjectPoolEntry[] entries)
    {
        for (int i = 0; i < entries.Length; i++)
        {
            ObjectPoolEntry entry = entries[i];
            this.Initialize(entry);
        }
        _initialized = true;
    }    

    /// <summary>
    /// Raises each requested entry to at least the given count within a single frame, and shrinks
    /// entries that were extended last time but are absent now. For example, RuntimeCount 4 with a
    /// request of 10 creates 6 copies, while a request of 3 creates none and removes nothing. Every
    /// key must be registered, and its prefab must carry an IActorBrain whose skeleton asset is
    /// handed to the preloader.
    /// </summary>
    public void Extend(Dictionary<string, int> counts)
    {
        Extending = true;

        List<SkeletonDataAsset> skeletonAssets = new List<SkeletonDataAsset>();

        var previouslyExtendedNotUsedAnymore = new List<string>(_extendedEntries.ToArray());
        _extendedEntries.Clear();

        foreach (KeyValuePair<string, int> entry in counts)
        {
            var poolEntry = GetEntry(entry.Key);
            _extendedEntries.Add(entry.Key);
            previouslyExtendedNotUsedAnymore.Remove(entry.Key);

            if (poolEntry.RuntimeCount >= entry.Value) continue;

            var count = entry.Value - poolEntry.RuntimeCount;
            // Raised before the copies are added, so PoolObject's growth rule sees a full target
            // and simply pushes them: with target 10 and 4 stacked, each push takes the plain
            // branch.
            poolEntry.RuntimeCount = entry.Value;

            var prefab = poolEntry.Prefab;
            var prefabName = poolEntry.Name;

            var brain = prefab.GetComponent<IActorBrain>();

            skeletonAssets.Add(brain.Spine.skeletonDataAsset);

            for (int i = 0; i < count; i++)
            {
                this.AddInstanceToEntry(prefabName, prefab, poolEntry);
            }
        }

        // The entries list is null here, so this call only preloads the skeleton assets;
        // FinishedExtending clears Extending once the preloader reports ready.
        this.InitializeAdditionalEntries(skeletonAssets, FinishedExtending);

        ShrinkBack(previouslyExtendedNotUsedAnymore);
    }

    void FinishedExtending()
    {
        Extending = false;
    }

    /// <summary>
    /// Sets each key's target to 0 and destroys its idle copies. Copies taken out at that moment
    /// are not in the stack, so when one comes back, PoolObject sees target 0 with 0 stacked,
    /// raises the target to 1 and keeps the copy.
    /// </summary>
    void ShrinkBack(List<string> keys)
    {
        for (int i = 0, size = keys.Count; i < size; ++i)
        {
            var key = keys[i];
            var polEntry = GetEntry(key);
            polEntry.RuntimeCount = 0;

            var pool = polEntry.pool;
            while (pool.Count > 0)
            {
                var popped = pool.Pop();
                Destroy(popped);
            }
        }

        // Lets Unity release assets that are no longer referenced after the destroys.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Frame-spread form of Extend. Copies whose skeleton asset is already loaded are created
    /// first, and the rest wait until SkeletonPreloading reports initialized. With ShrinkBackPool
    /// false, the keys that would have been shrunk stay in _extendedEntries, so a later call can
    /// still shrink them. The coroutine ends only when Extending turns false.
    /// </summary>
    public IEnumerator ExtendCoroutine(Dictionary<string, int> counts, bool ShrinkBackPool)
    {
        Debug.LogFormat("ExtendCoroutine started");

        Extending = true;

        List<SkeletonDataAsset> skeletonAssets = new List<SkeletonDataAsset>();

        var previouslyExtendedNotUsedAnymore = new List<string>(_extendedEntries.ToArray());
        _extendedEntries.Clear();

        // Counts down once per copy; at -1 the coroutine yields and restarts at 5, so each frame
        // adds six copies.
        int yieldCount = 5;

        List<InstanceEntryRecord> records = new List<InstanceEntryRecord>();
        List<InstanceEntryRecord> lateRecords = new List<InstanceEntryRecord>();

        foreach (KeyValuePair<string, int> entry in counts)
        {
            ObjectPoolEntry poolEntry = GetEntry(entry.Key);
            _extendedEntries.Add(entry.Key);
            previouslyExtendedNotUsedAnymore.Remove(entry.Key);

            if (poolEntry.RuntimeCount >= entry.Value) continue;

            var count = entry.Value - poolEntry.RuntimeCount;
            poolEntry.RuntimeCount = entry.Value;

            var prefab = poolEntry.Prefab;
            var prefabName = poolEntry.Name;

            var brain = prefab.GetComponent<IActorBrain>();
            var skeletonAsset = brain.Spine.skeletonDataAsset;
            skeletonAssets.Add(skeletonAsset);

            // Sorted by whether the skeleton asset is loaded now, so those copies can be created
            // before preloading finishes.
            if (skeletonAsset.IsLoaded)
            {
                records.Add(new InstanceEntryRecord() { PrefabName = prefabName, Prefab = prefab, Entry = poolEntry, Count = count });
            }
            else
            {
                lateRecords.Add(new InstanceEntryRecord() { PrefabName = prefabName, Prefab = prefab, Entry = poolEntry, Count = count });
            }
        }

        this.InitializeAdditionalEntries(skeletonAssets, FinishedExtending);

        yield return null;

        for (int r = 0; r < records.Count; r++)
        {
            var record = records[r];

            Debug.LogFormat("About to extend pool with: {0}", record.PrefabName);

            for (int i = 0; i < record.Count; i++)
            {
                this.AddInstanceToEntry(record.PrefabName, record.Prefab, record.Entry);

                yieldCount--;

                if (yieldCount < 0)
                {
                    yield return null;
                    yieldCount = 5;
                }
            }
        }

        // Late records need their skeleton data, so they wait for the preloader started above.
        while (!SkeletonPreloading.IsInitialized)
        {
            yield return null;
        }

        for (int r = 0; r < lateRecords.Count; r++)
        {
            var record = lateRecords[r];

            Debug.LogFormat("About to extend pool with: {0}", record.PrefabName);

            for (int i = 0; i < record.Count; i++)
            {
                this.AddInstanceToEntry(record.PrefabName, record.Prefab, record.Entry);

                yieldCount--;

                if (yieldCount < 0)
                {
                    yield return null;
                    yieldCount = 5;
                }
            }
        }

        if (ShrinkBackPool)
        {
            ShrinkBack(previouslyExtendedNotUsedAnymore);
        }
        else
        {
            foreach (var item in previouslyExtendedNotUsedAnymore)
            {
                if (!_extendedEntries.Contains(item))
                {
                    _extendedEntries.Add(item);
                }
            }
        }

        Debug.Log("Finished shrink back pool");

        yield return null;

        float extendingTimer = 0;

        // Logs every 20 seconds while waiting, resetting the timer each time, and never gives up.
        while (this.Extending)
        {
            extendingTimer += Time.deltaTime;

            if (extendingTimer > 20)
            {
                Debug.Log("Extending pool took more than 20 seconds");
                extendingTimer = 0;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Preload-only form used by Extend: it passes no entries, just skeleton assets and the
    /// callback.
    /// </summary>
    public void InitializeAdditionalEntries(List<SkeletonDataAsset> skeletonAssets, Action callback = null)
    {
        InitializeAdditionalEntries((IList<ObjectPoolEntry>)null, skeletonAssets, callback);
    }

    public void InitializeAdditionalEntries(ObjectPoolData[] pools, List<SkeletonDataAsset> skeletonAssets, Action callback = null)
    {
        List<ObjectPoolEntry> entriesToInit = new List<ObjectPoolEntry>();

        for (int p = 0; p < pools.Length; p++)
        {
            entriesToInit.AddRange(pools[p].Entries);
        }

        this.InitializeAdditionalEntries(entriesToInit, skeletonAssets, callback);
    }

    /// <summary>
    /// Every overload ends here, and entries are registered on later frames, not before this call
    /// returns.
    /// </summary>
    public void InitializeAdditionalEntries(IList<ObjectPoolEntry> entries, List<SkeletonDataAsset> skeletonAssets, Action callback = null)
    {
        StartCoroutine(Initialize(entries, null, skeletonAssets, callback));
    }

    /// <summary>
    /// Coroutine shared by startup and extension. It starts skeleton preloading in parallel,
    /// registers entries and then skeleton entries in slices, and waits for the preloader even when
    /// skeletonData is null. Only then does it set _initialized and invoke the callback. The 8 ms
    /// check runs between entries, so at least one entry is registered per frame: if each entry
    /// takes 3 ms, three are registered per frame (0, 3 and 6 ms pass the check, 9 does not).
    /// </summary>
    IEnumerator Initialize(IList<ObjectPoolEntry> entries, IList<ObjectPoolEntry> skeletonEntries, List<SkeletonDataAsset> skeletonData, Action callback = null)
    {

        var loadingTime = new Stopwatch();
        loadingTime.Start();

        // preloading the skeleton assets

        if (skeletonData != null)
        {
            StartCoroutine(SkeletonPreloading.Init(skeletonData));
        }

        var initializationStopWatch = new Stopwatch();

        if (entries != null)
        {
            int entryI = 0;

            while (entryI < entries.Count)
            {
                initializationStopWatch.Start();

                while (initializationStopWatch.ElapsedMilliseconds < 8 && entryI < entries.Count)
                {
                    var entry = entries[entryI];
                    this.Initialize(entry);
                    entryI++;
                }

                // Reset stops and zeroes the stopwatch, so each frame's slice starts again from 0
                // ms.
                initializationStopWatch.Reset();
                yield return null;
            }
        }

        if (skeletonEntries != null)
        {
            int entryI = 0;

            while (entryI < skeletonEntries.Count)
            {
                initializationStopWatch.Start();

                while (initializationStopWatch.ElapsedMilliseconds < 8 && entryI < skeletonEntries.Count)
                {
                    var entry = skeletonEntries[entryI];
                    this.Initialize(entry);
                    entryI++;
                }

                initializationStopWatch.Reset();
                yield return null;
            }
        }

        while (!SkeletonPreloading.IsInitialized)
        {
            yield return null;
        }

        loadingTime.Stop();

        yield return null;

        _initialized = true;

        if (callback != null)
        {
            callback();
        }
    }

    [ContextMenu("InvokeAboutToUnloadTheScene")]
    public void InvokeAboutToUnloadTheScene()
    {
        this.AboutToUnloadTheScene.Invoke();
    }

    /// <summary>
    /// Looks up an entry by name in the startup lists, regular entries first and then skeleton
    /// entries, and registers it; it returns null with an error when nothing matches.
    /// </summary>
    ObjectPoolEntry LazyInitializeEntry(string name)
    {
        ObjectPoolEntry entry = null;

        for (int i = 0; i < allEntries.Count; i++)
        {
            var e = allEntries[i];

            if (e.Name == name)
            {
                entry = e;
                break;
            }
        }

        if (entry == null)
        {
            for (int i = 0; i < allSkeletonEntries.Count; i++)
            {
                var e = allSkeletonEntries[i];

                if (e.Name == name)
                {
                    entry = e;
                    break;
                }
            }
        }

        if (entry != null)
        {
            this.Initialize(entry);
        }
        else
        {
            Debug.LogErrorFormat("GameObjectPool.LazyInitializeEntry no entry found: {0}", name);
            return null;
        }

        return entry;
    }

    /// <summary>
    /// Logs an error and returns null for an unknown name; GetObjectForType and its variant check
    /// for that null.
    /// </summary>
    ObjectPoolEntry GetEntry(string name)
    {
        ObjectPoolEntry entry = null;
        if (!_dict.TryGetValue(name, out entry))
        {
            Debug.LogErrorFormat("GameObjectPool entry not found for key: {0}", name);
            return null;
        }

        return entry;
    }

    /// <summary>
    /// Pops an idle copy, skipping destroyed ones, detaches it, reactivates it when
    /// DeactivateInPool is set and runs OnTakenFromPool. With an empty or exhausted stack it
    /// instantiates an unpooled copy, unless onlyPooled is true, in which case it returns null.
    /// </summary>
    public GameObject GetObjectForType(string name, bool onlyPooled = false)
	{

        if (!_initialized)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType before objectPool initialization. Object: {0}", name);
            return null;
        }

		if(string.IsNullOrEmpty(name)) {
            Debug.LogError("GetObjectForType name is null of empty");
            return null;
        }
		
		ObjectPoolEntry entry = GetEntry(name);

        if (entry == null)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType no pool entry found. Name: {0}", name);
            return null;
        }

        if (entry.Prefab == null)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType no Pool Entry found, but Prefab is null. Name: {0}", name);
            return null;
        }
        

		if (entry.pool.Count > 0)
		{
            var poolItem = entry.pool.Pop();

            // Unity's == reports destroyed objects as null, so copies destroyed while idle are
            // discarded here; if every remaining copy is destroyed, the loop stops and control
            // falls through to creating a new copy.
            while (poolItem == null || poolItem.transform == null)
            {
                // object was destroyed!

                if (entry.pool.Count > 0)
                {
                    Debug.LogErrorFormat("GameObjectPool.GetObjectForType() for {0}, popped a null or destroyed element from the pool. Trying Next.", name);
                    poolItem = entry.pool.Pop();
                }
                else
                {
                    Debug.LogErrorFormat("GameObjectPool.GetObjectForType() for {0}, popped a null or destroyed element from the pool. ", name);
                    break;
                }
            }

            if (poolItem != null)
            {
                poolItem.transform.parent = null;

                if (entry.DeactivateInPool)
                {
                    poolItem.SetActive(true);
                }

                var resetRecipient = _componentCache.Get(poolItem);

                if (resetRecipient != null)
                {
                    resetRecipient.OnTakenFromPool();
                }

                return poolItem;
            }
		}

        if (!onlyPooled)
        {
            // create a new one

            GameObject newGo = Instantiate(entry.Prefab);
            // The suffix marks copies made outside the pool; they get both Init and
            // OnTakenFromPool here, because they never went through AddInstanceToEntry.
            newGo.name = newGo.name + "_not_pooled";

            var resetRecipient = _componentCache.Get(newGo);

            if (resetRecipient != null)
            {
                resetRecipient.Init();
                resetRecipient.OnTakenFromPool();
            }

            return newGo;
        }

        return null;

	}

    /// <summary>
    /// Same lookup as GetObjectForType, but a pooled copy comes back still under the pool root,
    /// inactive if DeactivateInPool is set, and without OnTakenFromPool, so pass it to
    /// ActivateGameObject. A new copy gets Init only.
    /// </summary>
    public GameObject GetObjectForTypeButDontActivate(string name, bool onlyPooled = false)
    {

        if (!_initialized)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType before objectPool initialization. Object: {0}", name);
            return null;
        }

        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("GetObjectForType name is null of empty");
            return null;
        }

        ObjectPoolEntry entry = GetEntry(name);

        if (entry == null)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType no pool entry found. Name: {0}", name);
            return null;
        }

        if (entry.Prefab == null)
        {
            Debug.LogErrorFormat("GameObjectPool.GetObjectForType no Pool Entry found, but Prefab is null. Name: {0}", name);
            return null;
        }

        if (entry.pool.Count > 0)
        {

            var poolItem = entry.pool.Pop();

            while (poolItem == null || poolItem.transform == null)
            {
                // object was destroyed!

                if (entry.pool.Count > 0)
                {
                    Debug.LogErrorFormat("GameObjectPool.GetObjectForType() for {0}, popped a null or destroyed element from the pool. Trying Next.", name);
                    poolItem = entry.pool.Pop();
                }
                else
                {
                    Debug.LogErrorFormat("GameObjectPool.GetObjectForType() for {0}, popped a null or destroyed element from the pool. ", name);
                    break;
                }
            }

            if (poolItem != null)
            {
                return poolItem;
            }
        }

        if (!onlyPooled)
        {
            // create a new one

            GameObject newGo = Instantiate(entry.Prefab);
            newGo.name = newGo.name + "_not_pooled";

            var resetRecipient = _componentCache.Get(newGo);

            if (resetRecipient != null)
            {
                resetRecipient.Init();
            }

            return newGo;
        }

        return null;

    }

    /// <summary>
    /// Returns obj to the entry's stack. Small pools grow: when the target is below 9 and the stack
    /// is full, the target rises by one, so target 3 with 3 stacked becomes 4 and the object is
    /// pushed. Otherwise the object is destroyed when the stack already holds more than four times
    /// the target, as with target 10 and 41 stacked; with 40 stacked it is pushed.
    /// </summary>
    void PoolObject(string name, GameObject obj,ObjectPoolEntry poolEntry, IResetable poolReset = null)
    {
        if (poolEntry.DeactivateInPool)
        {
            obj.SetActive(false);
        }

        if (poolReset != null)
        {
            poolReset.Reset();
        }
        obj.transform.parent = this.Transform;


        // Stops an object that is returned twice from being stacked twice; it is still
        // deactivated, reset and reparented above.
        if (poolEntry.pool.Contains(obj))
        {
            return;
        }

        if (poolEntry.RuntimeCount < 9 && poolEntry.pool.Count >= poolEntry.RuntimeCount)
        {
            poolEntry.RuntimeCount++;
            poolEntry.pool.Push(obj);
        }
        else
        {
            if (poolEntry.pool.Count > poolEntry.RuntimeCount * 4)
            {

                if (poolEntry.WarnTooManyInPool)
                {
                    Debug.LogWarningFormat("PoolEntry for {0} is over 4x capacity and over 32 instances", name);
                }

                // Removed from the component cache before it is destroyed.
                _componentCache.Remove(obj);
                GameObject.Destroy(obj);
            }
            else
            {
                poolEntry.pool.Push(obj);
            }
        }
    }

    /// <summary>
    /// Entry point that looks up the entry by name; an empty name leaves the object untouched. The
    /// name is the entry key rather than the GameObject's name, so unpooled copies can be returned
    /// too.
    /// </summary>
    public void PoolObject(string name, GameObject obj, IResetable poolReset = null)
    {
		if(string.IsNullOrEmpty(name)) {
            return;
        }

		var entry = GetEntry(name);
        PoolObject(name, obj, entry, poolReset);
	}

    void OnDestroy()
    {
        // Only the live singleton clears I, so destroying a rejected duplicate keeps the first
        // pool reachable.
        if (I == this)
        {
            I = null;
        }

        _dict.Clear();
    }
}
