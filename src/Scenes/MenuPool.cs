/*
 * Builds the pool object that the Menu scene keeps. GameObjectPool, SharedGlobals and
 * SkeletonPreloading all sit on one GameObject, two skeleton assets go into the preload list, and
 * two pooled prefabs are made. The blood splatter entry goes straight into pool.Entries. The sound
 * prefab is wrapped in an ObjectPoolData asset listed under AdditionalPools. SkeletonAsset is also
 * used by MapWorlds for the map avatars.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The Menu scene's GameObjectPool, which outlives scene loads: a blood splatter entry, a pooled
    /// sound entry held in a pool data asset, the shared globals, and the skeletons it preloads
    /// before it reports ready.
    /// </summary>
    public static class MenuPool
    {
        /// <summary>
        /// Used both as the pool entry's Name and as ResetBloodSplatter.PoolName, which keeps the
        /// two equal.
        /// </summary>
        public const string BloodSplatter = "BloodSplatter";
        public const string Sound = "SFX";

        const string VikingSkeleton = @"{""skeleton"": {""name"": ""viking""},
            ""bones"": [{""name"": ""root""}, {""name"": ""body"", ""scaleX"": 1.2}],
            ""slots"": [{""name"": ""body"", ""attachment"": ""body""}, {""name"": ""axe"", ""attachment"": ""axe""}],
            ""skins"": {""default"": {}, ""red"": {}, ""blue"": {}},
            ""animations"": {""idle"": {""duration"": 1.0}, ""walk"": {""duration"": 0.8}, ""attack"": {""duration"": 0.5}}}";

        const string ValkyrieSkeleton = @"{""skeleton"": {""name"": ""valkyrie""},
            ""bones"": [{""name"": ""root""}, {""name"": ""wings""}],
            ""slots"": [{""name"": ""body"", ""attachment"": ""body""}, {""name"": ""wings"", ""attachment"": ""wings""}],
            ""skins"": {""default"": {}},
            ""animations"": {""fly"": {""duration"": 1.2}, ""descend"": {""duration"": 2.0}}}";

        public static void Build()
        {
            var pool = new GameObject("GameObjectPool").AddComponent<GameObjectPool>();
            pool.SharedGlobals = pool.gameObject.AddComponent<SharedGlobals>();
            pool.SkeletonPreloading = pool.gameObject.AddComponent<SkeletonPreloading>();
            // These skeletons are separate from the map ones in MapWorlds. They have their own
            // names and animation sets, such as the viking's attack and the valkyrie's fly and
            // descend.
            pool.SkeletonPreloading.Assets.Add(SkeletonAsset("viking", VikingSkeleton));
            pool.SkeletonPreloading.Assets.Add(SkeletonAsset("valkyrie", ValkyrieSkeleton));
            pool.ShaderCollection = new ShaderVariantCollection();

            var splatter = EngineLoop.CreatePrefab(BloodSplatter);
            splatter.AddComponent<SpriteRenderer>().sprite = Sprite.Create(BloodSplatter);
            splatter.AddComponent<ResetBloodSplatter>().PoolName = BloodSplatter;
            // A 90 degree turn about X lays the sprite flat in the XZ plane. The 0.3 scale then
            // shrinks it in X and Y only.
            splatter.transform.eulerAngles = new Vector3(90, 0, 0);
            splatter.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            // Entries is replaced rather than appended to, so this single entry, with 10
            // splatters, is the pool's whole direct list.
            pool.Entries = new[] { new GameObjectPool.ObjectPoolEntry { Name = BloodSplatter, Prefab = splatter, Count = 10 } };

            var sound = EngineLoop.CreatePrefab(Sound);
            sound.AddComponent<AudioSource>();
            var effect = sound.AddComponent<SoundEffectSFXClip>();
            effect.SFX = ScriptableObject.CreateInstance<SFXClip>();
            effect.SFX.Clips = new[] { AudioClip.Create("hit1", 0.4f), AudioClip.Create("hit2", 0.6f) };
            // The volume range of 0.8 to 1 and the pitch range of 0.9 to 1.1 match those
            // UpgradeAssets gives the board event sounds.
            effect.Volume = new Range(0.8f, 1f);
            effect.Pitch = new Range(0.9f, 1.1f);
            var sounds = ScriptableObject.CreateInstance<ObjectPoolData>();
            sounds.Entries.Add(new GameObjectPool.ObjectPoolEntry { Name = Sound, Prefab = sound, Count = 4 });
            pool.AdditionalPools = new[] { sounds };
        }

        internal static SkeletonDataAsset SkeletonAsset(string name, string json)
        {
            var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            // Names follow the key. For example, "viking" gives an asset "viking_SkeletonData"
            // whose JSON text asset is "viking.json".
            asset.name = name + "_SkeletonData";
            asset.skeletonJSON = new TextAsset(json) { name = name + ".json" };
            return asset;
        }
    }
}
