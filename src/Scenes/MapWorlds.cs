/*
 * Builds the map's data in memory. Build returns a collection holding the village world and then
 * the forest world, each made by World and Spec and then filled with RoguliteLevel lists from
 * Levels and Level. Levels, cutscenes, the boss and the tunnel get their scenes from Scene and
 * their icons from Icon, and their story statuses come from ProfileAssets.Story. The tunnel at the
 * end of World1 carries a door whose target map and field are World2 and the forest's first scene,
 * so those names must stay in step. RegionExp gives the glory for each region, and Valkyrie and
 * Viking pass the map skeletons to MenuPool.SkeletonAsset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The world collection the map reads: World1, a village region with easy, standard, hard and
    /// special levels, a troll boss unlocked by story, a cutscene before one level and one after the
    /// hard ones, and a closing portal at its end that leads to World2, a small forest. Also the
    /// glory each region grants and the avatars' skeletons.
    /// </summary>
    public static class MapWorlds
    {
        /// <summary>
        /// World names. World2 is also the door target written into the village's tunnel level.
        /// </summary>
        public const string World1 = "World1";
        public const string World2 = "World2";

        const string ValkyrieSkeleton = @"{""skeleton"": {""name"": ""valkyrie_map""},
            ""bones"": [{""name"": ""root""}],
            ""slots"": [{""name"": ""body"", ""attachment"": ""body""}, {""name"": ""wings"", ""attachment"": ""wings""}],
            ""skins"": {""default"": {}, ""blue"": {}, ""green"": {}, ""yellow"": {}, ""red"": {}},
            ""animations"": {""idle"": {""duration"": 1.0}, ""walk"": {""duration"": 0.8}}}";

        const string VikingSkeleton = @"{""skeleton"": {""name"": ""viking_map""},
            ""bones"": [{""name"": ""root""}],
            ""slots"": [{""name"": ""body"", ""attachment"": ""body""}, {""name"": ""axe""}],
            ""skins"": {""default"": {}, ""archer"": {}, ""warrior"": {}, ""barbarian"": {}, ""thrall"": {}, ""jarl"": {}, ""skald"": {}, ""volva"": {}},
            ""animations"": {""idle"": {""duration"": 1.0}, ""walk"": {""duration"": 0.8}}}";

        /// <summary>
        /// These are the map versions of the avatars. This one yields an asset named
        /// "valkyrie_map_SkeletonData" with the JSON text "valkyrie_map.json", separate from the
        /// "valkyrie" skeleton that MenuPool preloads.
        /// </summary>
        public static SkeletonDataAsset Valkyrie() => MenuPool.SkeletonAsset("valkyrie_map", ValkyrieSkeleton);

        public static SkeletonDataAsset Viking() => MenuPool.SkeletonAsset("viking_map", VikingSkeleton);

        public static WorldDefinitionCollection Build()
        {
            // Village is listed before Forest, so World1 is the first entry of worldDefinitions.
            var collection = ScriptableObject.CreateInstance<WorldDefinitionCollection>();
            collection.worldDefinitions = new List<RoguliteWorldDefinition> { Village(), Forest() };
            return collection;
        }

        public static RegionExpData RegionExp()
        {
            var data = ScriptableObject.CreateInstance<RegionExpData>();
            // There is one entry for each of the six regions passed to World in Village and
            // Forest. The troll cave grants the most, 8000.
            data.Data = new List<RegionExp>
            {
                new RegionExp { RegionName = RegionName.VillageEasy, Exp = 1000 },
                new RegionExp { RegionName = RegionName.VillageStandard, Exp = 2500 },
                new RegionExp { RegionName = RegionName.VillageHard, Exp = 5000 },
                new RegionExp { RegionName = RegionName.TrollCave, Exp = 8000 },
                new RegionExp { RegionName = RegionName.TunelToForest, Exp = 1500 },
                new RegionExp { RegionName = RegionName.ForestEasy, Exp = 2000 }
            };
            return data;
        }

        static RoguliteWorldDefinition Village()
        {
            // Spec takes its counts in the order easy, standard, hard, special. Each of the five
            // regions passed here gets a pair of map backgrounds.
            var world = World(World1, Spec(3, 3, 2, 1), RegionName.VillageEasy, RegionName.VillageStandard, RegionName.VillageHard, RegionName.TrollCave, RegionName.TunelToForest);
            world.tileZeroLevel = Level("Level_Village", RegionName.VillageEasy);
            world.tileZeroLevel.autoUnlockable = true;
            world.EasyLevels = Levels(RegionName.VillageEasy, "Level_Farm", "Level_Fjord", "Level_Meadow", "Level_Shore");
            world.StandardLevels = Levels(RegionName.VillageStandard, "Level_Mill", "Level_Barrow", "Level_Bridge", "Level_Smithy");
            world.HardLevels = Levels(RegionName.VillageHard, "Level_Ruins", "Level_Graves", "Level_Watchtower");
            world.SpecialLevels = Levels(RegionName.TrollCave, "Level_TrollCave", "Level_Shrine");
            // Index 1 follows the scene order given to Levels: Mill, Barrow, Bridge, Smithy. So
            // the Barrow cutscene lands on Level_Barrow, and reordering those names would move it.
            world.StandardLevels[1].cutscenes = new[] { Cutscene("Cutscene_Barrow", CutsceneTiming.BeforeLevel, "SawBarrow", null) };
            // The requirement is built from RegionName.VillageHard.ToString(), so it holds a story
            // status named "VillageHard".
            world.WorldCutscenes.Add(Cutscene("Cutscene_Omen", CutsceneTiming.AfterLevel, "SawOmen", RegionName.VillageHard.ToString()));

            // The boss is a RoguliteLevelUnlockable rather than a level from Level. That is why
            // its fields are set here and OnBeforeSerialize is called by hand before its story
            // fields are filled.
            var boss = new RoguliteLevelUnlockable { startingLevel = Scene("Level_TrollKing"), levelClass = RegionName.TrollCave, icon = Icon("Level_TrollKing") };
            boss.OnBeforeSerialize();
            boss.requiredStoryToUnlock.Add(ProfileAssets.Story("TrollAwakened"));
            boss.storyToAddAfterUnlock = ProfileAssets.Story("TrollKingUnlocked");
            world.bossLevels.Add(boss);

            // This is the only level here given a door and a custom icon. Portal() replaces the
            // default Icon("Level_Tunnel"), and the door points at Level_ForestEdge, which is the
            // forest's tile-zero scene.
            world.EndingLevels.Add(Level("Level_Tunnel", RegionName.TunelToForest, new MapTeleport { ThisIsDoors = true, targetMapName = World2, targetFieldName = "Level_ForestEdge" }, Portal()));
            return world;
        }

        static RoguliteWorldDefinition Forest()
        {
            // A smaller map: two easy levels and nothing else, with ForestEasy as its only region.
            var world = World(World2, Spec(2, 0, 0, 0), RegionName.ForestEasy);
            world.tileZeroLevel = Level("Level_ForestEdge", RegionName.ForestEasy);
            world.tileZeroLevel.autoUnlockable = true;
            world.EasyLevels = Levels(RegionName.ForestEasy, "Level_Glade", "Level_Thicket");
            return world;
        }

        /// <summary>
        /// mapSpecification is the spec passed in. mapSpecificationRoguelite is a new Spec with the
        /// same four counts. Each gets its own background: for the village these are "map World1"
        /// and "map World1 roguelite".
        /// </summary>
        static RoguliteWorldDefinition World(string name, RoguliteMapSpecification spec, params RegionName[] regions)
        {
            var world = ScriptableObject.CreateInstance<RoguliteWorldDefinition>();
            world.name = world.worldName = name;
            world.mapSpecification = spec;
            world.mapSpecificationRoguelite = Spec(spec.EasyLevels, spec.StandardLevels, spec.HardLevels, spec.SpecialLevels);
            world.mapSpecificationRoguelite.mapBackground = Sprite.Create("map " + name + " roguelite");
            spec.mapBackground = Sprite.Create("map " + name);
            // Backgrounds are numbered after the enum name, for example "VillageEasy 1" and
            // "VillageEasy 2".
            foreach (var region in regions)
            {
                world.mapBacgroundsDef.Add(new MapGraphic { levelClass = region, backgrounds = new List<Sprite> { Sprite.Create(region + " 1"), Sprite.Create(region + " 2") } });
            }
            return world;
        }

        static RoguliteMapSpecification Spec(int easy, int standard, int hard, int special)
        {
            // Only the counts differ between maps. The three road settings are the same for every
            // Spec.
            return new RoguliteMapSpecification { ConnectToExistedPoint = 0.2f, DoubleRoad = 0.4f, TrippleRoad = 0.1f, EasyLevels = easy, StandardLevels = standard, HardLevels = hard, SpecialLevels = special };
        }

        static List<RoguliteLevel> Levels(RegionName region, params string[] scenes)
        {
            // Makes one level per scene, in the order given, all in the same region. Callers index
            // into this order.
            return scenes.Select(s => Level(s, region)).ToList();
        }

        /// <summary>A level whose id is made from its scene as the editor makes it.</summary>
        static RoguliteLevel Level(string scene, RegionName region, MapTeleport door = null, GameObject icon = null)
        {
            // Without a passed icon, the icon is built from the scene name. The door stays null
            // for every level here except the tunnel.
            var level = new RoguliteLevel { startingLevel = Scene(scene), levelClass = region, icon = icon ?? Icon(scene), doorBetweenWorlds = door };
            // This must come after startingLevel is assigned in the initializer above.
            level.OnBeforeSerialize();
            return level;
        }

        static LevelCutscene Cutscene(string scene, CutsceneTiming timing, string storyAdded, string levelClass)
        {
            var cutscene = ScriptableObject.CreateInstance<LevelCutscene>();
            cutscene.name = cutscene.title = scene;
            cutscene.cutscene = Scene(scene);
            cutscene.cutsceneTiming = timing;
            cutscene.storyAddAfterCutscene = ProfileAssets.Story(storyAdded);
            // A null levelClass, as for the Barrow cutscene, leaves cutsceneRequierements
            // untouched. Otherwise the requirement holds one status named after levelClass.
            if (levelClass != null)
            {
                var requirements = new CutsceneRequierements();
                // Both fields are written by name, so these strings must match the field names in
                // CutsceneRequierements and LevelCutscene.
                LocalizationAssets.SetField(requirements, "statuses", new List<StoryStatus> { ProfileAssets.Story(levelClass) });
                LocalizationAssets.SetField(cutscene, "cutsceneRequierements", requirements);
            }
            return cutscene;
        }

        public static SceneField Scene(string name)
        {
            var field = new SceneField();
            LocalizationAssets.SetField(field, "m_SceneName", name);
            return field;
        }

        static GameObject Icon(string level)
        {
            // The prefab and sprite are named after the level, for example "Icon Level_Farm" and
            // "icon Level_Farm".
            var icon = EngineLoop.CreatePrefab("Icon " + level);
            icon.AddComponent<SpriteRenderer>().sprite = Sprite.Create("icon " + level);
            return icon;
        }

        /// <summary>The portal on the door: it fades out and closes its point once the tunnel collapses.</summary>
        static GameObject Portal()
        {
            var portal = Icon("Portal");
            // The color tween targets the portal itself and fades to transparent white, with a
            // time and a delay of 0.5 each. useAtStart is cleared, and the tween is handed to
            // PortalHandler as portalClose.
            var close = portal.AddComponent<LeanTweenColor>();
            close.useAtStart = false;
            close.colorObj = portal;
            close.colorTo = new Color(1, 1, 1, 0);
            close.time = 0.5f;
            close.NewDelay = 0.5f;
            var handler = portal.AddComponent<PortalHandler>();
            handler.PortalCloseOnStatus = ProfileAssets.Story("TunnelCollapsed");
            handler.StatusAfterClosed = ProfileAssets.Story("PortalClosed");
            handler.portalClose = close;
            return portal;
        }
    }
}
