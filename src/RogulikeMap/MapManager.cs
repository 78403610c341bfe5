/*
 * Builds, restores and saves the grid map of level points the player moves across between levels.
 * On start it either grows a new map from the origin in breadth-first waves and gives special,
 * easy, standard, hard and ending levels to its points, or rebuilds a saved map and relinks its
 * neighbours. Points live in a dictionary keyed by position and link to their up, down, left and
 * right neighbours. A graph built from that dictionary gives the distances used to spread special
 * points apart. Points added later, such as boss points, raise a size limit stored with the map,
 * and the whole map is serialized again into the profile's world entry.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using GameGlobals;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace RogulikeMap
{
    public class MapManager : MonoBehaviour, IHaveSceneField
    {

        public RoguliteWorldDefinition worldDefinition;

        [HideInInspector]
        public int levelsLeftInDemo => allowedLevels - GameProfileManager.Instance.gameProfile.GetCompletedLevels();

        /// <summary>
        /// Extra room above the specification's level count; each SpawnNewPoint adds one, and it is
        /// saved and restored with the map, so a grown map reloads with the same limit.
        /// </summary>
        int additionalLevels = 0;
        [Header(".....")]
        public float TileWidth = 1.5f;
        public float TileHeight = 1.5f;

        public GameObject pointPrefab;
        /// <summary>
        /// Keys are world positions formed by adding tile offsets to parent positions, so lookups
        /// need those sums to match exactly; each point is stored under its own position.
        /// </summary>
        public Dictionary<Vector2, MapPoint> GeneratedDunegon = new Dictionary<Vector2, MapPoint>();
        /// <summary>
        /// Filled during generation and by later spawns with the origin, placed special levels,
        /// ending and boss points; the filling loop skips them, and GetRandomPointHard measures
        /// distances from them.
        /// </summary>
        List<MapPoint> specialPoints = new List<MapPoint>();

        /// <summary>
        /// The four neighbour offsets, scaled by tile size; filled in Start and read by every
        /// growth step.
        /// </summary>
        List<Vector2> allDirections = new List<Vector2>();
        GraphManager graphManager;

        /// <summary>
        /// Every placed or rolled level is added here, and the list is passed to each later roll;
        /// on load it is refilled from the saved points.
        /// </summary>
        List<RoguliteLevel> _usedLevels = new List<RoguliteLevel>();

        public static MapManager Instance;
        public SpriteRenderer mapBackground;
        public MapPlayerManager playerManager;

        [Header("Demo data")]

        public Text label;

        public int allowedLevels = 5;
        /// <summary>
        /// Positions queued for the next growth wave, each mapped to the point that becomes its
        /// parent; it is empty again whenever AddNodeWithSpawn returns.
        /// </summary>
        Dictionary<Vector2, MapPoint> nodesToAdd = new Dictionary<Vector2, MapPoint>();

        public WorldDefinitionCollection mapCollection;

        // Start is called before the first frame update
        void Start()
        {
            Instance = this;

            // The directions must exist before any generation, since AddNode and WaysPossibility
            // read them.
            allDirections.Add(Vector2.up * TileHeight);
            allDirections.Add(Vector2.down * TileHeight);
            allDirections.Add(Vector2.left * TileWidth);
            allDirections.Add(Vector2.right * TileWidth);

            GameProfileManager.Instance.SetRichStatus("Map");
            var world = GameProfileManager.Instance.gameProfile.GetWorld();
            GameProfileManager.Instance.gameProfile.worldToLoadAfterComplete = null;

            // A missing world, a missing map or an unfinished map leads to a fresh map for the
            // world the profile asked to load; otherwise the saved map's own name picks the
            // definition.
            if (world == null || world.map == null || !world.map.Generated)
            {
                GenerateNewMap(GameProfileManager.Instance.gameProfile.worldToLoad.worldName);
            }
            else
            {
                SetWorldDef(world.map.mapName);
                Deserialize(world.map);
            }
        }

        /// <summary>
        /// Loads the named world definition and shows the background from its roguelike or standard
        /// specification, chosen by the profile flag.
        /// </summary>
        void SetWorldDef(string worldName)
        {
            this.worldDefinition = mapCollection.LoadWorldDef(worldName);
            RoguliteMapSpecification roguliteMapSpecification = GameProfileManager.Instance.gameProfile.itsRoguelike ? this.worldDefinition.mapSpecificationRoguelite : this.worldDefinition.mapSpecification;

            mapBackground.sprite = roguliteMapSpecification.mapBackground;
        }

        /// <summary>
        /// Drops every saved world and reloads the map scene, so Start finds no saved map and
        /// generates this world again.
        /// </summary>
        [ContextMenu("Regenerate map")]
        public void CleanMap()
        {
            GameProfileManager.Instance.gameProfile.worlds.Clear();
            GameProfileManager.Instance.gameProfile.worldToLoad = new MideRel.WorldToLoad(this.worldDefinition.worldName, null);
            GameGlobals.CustomSceneManager.LoadWithLoading("Map", false);
        }

        /// <summary>
        /// Order matters: the grid and its distance graph must exist before special levels are
        /// spread, and specials must be placed before ordinary levels so the filling loop can skip
        /// them.
        /// </summary>
        void GenerateNewMap(string worldName)
        {
            GameProfileManager.Instance.gameProfile.playersDied = false;
            SetWorldDef(worldName);
            RoguliteMapSpecification roguliteMapSpecification = GameProfileManager.Instance.gameProfile.itsRoguelike ? this.worldDefinition.mapSpecificationRoguelite : this.worldDefinition.mapSpecification;

            Debug.LogFormat("Generating new map, name: {0} (desired: {1})", this.worldDefinition.worldName, worldName);
            mapBackground.sprite = roguliteMapSpecification.mapBackground;

            // Grows the whole initial map from the origin; AddNode marks this parentless point
            // special and adds it to specialPoints.
            AddNodeWithSpawn(Vector2.zero, null, roguliteMapSpecification);
            MapPoint zero = GeneratedDunegon[Vector2.zero];

            var currentLevel = this.worldDefinition.tileZeroLevel;
            zero.GenerateLevel(currentLevel);
            zero.isSpecial = true;

            List<RoguliteLevel> listSpecial = new List<RoguliteLevel>();
            // Rolls that return null are skipped, so fewer special levels than requested may be
            // placed.
            for (int i = 0; i < roguliteMapSpecification.SpecialLevels; i++)
            {
                currentLevel = this.worldDefinition.RollLevelSingleGuaranteed(this.worldDefinition.SpecialLevels, _usedLevels);

                if (currentLevel == null)
                {
                    continue;
                }

                _usedLevels.Add(currentLevel);
                listSpecial.Add(currentLevel);
            }

            // Each placed special joins the distance reference set, so the next one goes to the
            // point farthest from the origin and from those already placed.
            while (listSpecial.Count > 0)
            {
                MapPoint point = GetRandomPointHard();

                specialPoints.Add(point);
                currentLevel = listSpecial.PickRandom();
                point.GenerateLevel(currentLevel);
                point.isSpecial = true;
                listSpecial.Remove(currentLevel);
            }

            List<RoguliteLevel> easyLevelList = GenerateRandomList(roguliteMapSpecification.EasyLevels, this.worldDefinition.EasyLevels);
            List<RoguliteLevel> standardLevelList = GenerateRandomList(roguliteMapSpecification.StandardLevels, this.worldDefinition.StandardLevels);
            List<RoguliteLevel> hardLevelList = GenerateRandomList(roguliteMapSpecification.HardLevels, this.worldDefinition.HardLevels);

            // Points are filled in dictionary enumeration order, easy levels first, then standard,
            // then hard; once all three lists are empty, the remaining non-special points get no
            // level from this loop.
            for (int i = 0; i < GeneratedDunegon.Count; i++)
            {
                MapPoint point = GeneratedDunegon.ElementAt(i).Value;

                if (specialPoints.Contains(point))
                    continue;

                if (easyLevelList.Count > 0)
                {
                    currentLevel = easyLevelList.PickRandom();
                    point.GenerateLevel(currentLevel);
                    easyLevelList.Remove(currentLevel);
                }

                else if (standardLevelList.Count > 0)
                {
                    currentLevel = standardLevelList.PickRandom();

                    point.GenerateLevel(currentLevel);
                    standardLevelList.Remove(currentLevel);
                }
                else if (hardLevelList.Count > 0)
                {
                    currentLevel = hardLevelList.PickRandom();
                    point.GenerateLevel(currentLevel);
                    hardLevelList.Remove(currentLevel);
                }

            }

            // Each ending level gets a new point grown from the last point in enumeration order
            // that still has a free neighbour cell.
            for (int i = 0; i < this.worldDefinition.EndingLevels.Count; i++)
            {
                MapPoint point = SpawnNewPoint(roguliteMapSpecification, true);
                specialPoints.Add(point);
                _usedLevels.Add(this.worldDefinition.EndingLevels[i]);
                point.GenerateLevel(this.worldDefinition.EndingLevels[i]);
                point.isSpecial = true;
            }
            // The finished map, endings included, is saved under the requested world name.
            GameProfileManager.Instance.gameProfile.worlds.Add(new MideRel.WorldDetailesSerialized(worldName, Serialize()));
        }

        /// <summary>
        /// Returns up to Count levels rolled from inputList; the result can be shorter, never
        /// longer.
        /// </summary>
        List<RoguliteLevel> GenerateRandomList(int Count, List<RoguliteLevel> inputList)
        {
            List<RoguliteLevel> levels = new List<RoguliteLevel>();
            for (int i = 0; i < Count; i++)
            {
                // Every rolled level joins the used list at once, so later rolls in any list
                // cannot repeat it; a null roll (no level left) is skipped, so the list may be short.
                var level = this.worldDefinition.RollLevelSingleGuaranteed(inputList, _usedLevels);
                if (level == null)
                {
                    continue;
                }
                _usedLevels.Add(level);
                levels.Add(level);
            }

            return levels;
        }

        /// <summary>
        /// Grows points wave by wave from pos until nothing is queued, then regenerates encounters
        /// and lines for every point and rebuilds the graph, even when only one point was added.
        /// Returns the last point created, or null if none was.
        /// </summary>
        MapPoint AddNodeWithSpawn(Vector2 pos, MapPoint point, RoguliteMapSpecification mapSpecification)
        {
            nodesToAdd.Add(pos, point);

            MapPoint spawn = null;

            while (nodesToAdd.Count != 0)
            {
                // Copying the queue lets AddNode queue the next wave while this one is enumerated;
                // adding to the dictionary being enumerated would throw.
                Dictionary<Vector2, MapPoint> nodesThisWave = new Dictionary<Vector2, MapPoint>();
                foreach (var node in nodesToAdd)
                {
                    nodesThisWave.Add(node.Key, node.Value);
                }
                nodesToAdd.Clear();

                //temp list to restart foreach loop
                foreach (var node in nodesThisWave)
                {
                    MapPoint checkSpawn = AddNode(node.Value, node.Key, mapSpecification);

                    if (checkSpawn != null)
                        spawn = checkSpawn;
                }
            }
            foreach (var node in GeneratedDunegon)
            {
                node.Value.GenerateEncounter();
            }
            foreach (var node in GeneratedDunegon)
            {
                node.Value.GenerateLines();
            }

            graphManager = GraphManager.Create(GeneratedDunegon);

            return spawn;
        }

        /// <summary>
        /// Creates one point at position and links it both ways with its parent, and sometimes with
        /// other existing neighbours. It then queues up to three free neighbour cells for the next
        /// wave, with itself as parent.
        /// </summary>
        MapPoint AddNode(MapPoint parrent, Vector2 position, RoguliteMapSpecification mapSpecification)
        {

            Vector2 direction = Vector2.zero;
            if (parrent != null)
                direction = position - parrent.position;

            // Growth stops once the count exceeds the limit, so the map can hold limit + 1 points:
            // with NumberOfLevels 10 and no extra, points are added while 10 or fewer exist,
            // giving 11 including the origin. A null return queues nothing, so the remaining queue
            // drains.
            if (GeneratedDunegon.Count > mapSpecification.NumberOfLevels + additionalLevels)
            {
                return null;
            }

            GameObject point = Instantiate(pointPrefab, position, Quaternion.identity);
            point.transform.SetParent(this.transform);
            MapPoint pointComponent = point.GetComponent<MapPoint>();
            if (parrent == null)
            {
                specialPoints.Add(pointComponent);
                pointComponent.isSpecial = true;
            }

            pointComponent.position = position;

            GeneratedDunegon.Add(pointComponent.position, pointComponent);

            // Only one of these four can match; the origin has no parent and so a zero direction,
            // which matches none.
            if (direction == Vector2.up * TileHeight)
            {
                parrent.up = pointComponent;
                pointComponent.down = parrent;
            }

            if (direction == Vector2.down * TileHeight)
            {
                parrent.down = pointComponent;
                pointComponent.up = parrent;
            }

            if (direction == Vector2.right * TileWidth)
            {
                parrent.right = pointComponent;
                pointComponent.left = parrent;
            }

            if (direction == Vector2.left * TileWidth)
            {
                parrent.left = pointComponent;
                pointComponent.right = parrent;
            }

            // One roll decides the branch count, and the triple check runs last: with DoubleRoad
            // 0.5 and TrippleRoad 0.2, a roll of 0.1 gives 3, 0.3 gives 2 and 0.7 gives 1; if
            // TrippleRoad is the larger value, two never occurs.
            float probability = UnityEngine.Random.Range(0f, 1);

            int numberOfPaths = 1;
            if (probability < mapSpecification.DoubleRoad)
                numberOfPaths = 2;
            if (probability < mapSpecification.TrippleRoad)
                numberOfPaths = 3;

            if (parrent == null)
                numberOfPaths = 1;

            List<Vector2> possibleWays = WaysPossibility(pointComponent);
            // Directions whose cell is taken or queued are candidates for extra links; queued
            // cells are not yet in the dictionary, so only existing points can be joined.
            var unPossibleWays = allDirections.Except(possibleWays).ToList();
            foreach (var unPossibleDir in unPossibleWays)
            {
                bool connectPoint = UnityEngine.Random.Range(0f, 1f) < mapSpecification.ConnectToExistedPoint;
                if (connectPoint)
                {
                    // The origin is never joined this way, so it keeps only the link to its first
                    // child; the null checks leave the parent link made above untouched.
                    if (GeneratedDunegon.ContainsKey(pointComponent.position + unPossibleDir) && pointComponent.position + unPossibleDir != Vector2.zero)
                    {
                        if (unPossibleDir == Vector2.up * TileHeight && pointComponent.up == null)
                        {
                            GeneratedDunegon[pointComponent.position + unPossibleDir].down = pointComponent;
                            pointComponent.up = GeneratedDunegon[pointComponent.position + unPossibleDir];
                        }

                        if (unPossibleDir == Vector2.down * TileHeight && pointComponent.down == null)
                        {
                            GeneratedDunegon[pointComponent.position + unPossibleDir].up = pointComponent;
                            pointComponent.down = GeneratedDunegon[pointComponent.position + unPossibleDir];
                        }

                        if (unPossibleDir == Vector2.left * TileWidth && pointComponent.left == null)
                        {
                            GeneratedDunegon[pointComponent.position + unPossibleDir].right = pointComponent;
                            pointComponent.left = GeneratedDunegon[pointComponent.position + unPossibleDir];
                        }

                        if (unPossibleDir == Vector2.right * TileWidth && pointComponent.right == null)
                        {
                            GeneratedDunegon[pointComponent.position + unPossibleDir].left = pointComponent;
                            pointComponent.right = GeneratedDunegon[pointComponent.position + unPossibleDir];
                        }
                    }
                }
            }


            // Capped at the number of free cells; with none free, this point ends its branch.
            if (numberOfPaths > possibleWays.Count)
                numberOfPaths = possibleWays.Count;

            for (int i = 0; i < numberOfPaths; i++)
            {
                int randomPath = UnityEngine.Random.Range(0, possibleWays.Count);
                Vector2 nextNode = possibleWays[randomPath];
                possibleWays.RemoveAt(randomPath);
                nodesToAdd.Add(nextNode + pointComponent.position, pointComponent);
            }



            return pointComponent;
        }



        /// <summary>
        /// Returns the offsets whose target cell holds no point and is not queued, which keeps
        /// nodesToAdd keys unique.
        /// </summary>
        List<Vector2> WaysPossibility(MapPoint p)
        {
            List<Vector2> possibleDirections = new List<Vector2>();

            foreach (var dir in allDirections)
            {
                if (!GeneratedDunegon.ContainsKey(p.position + dir) && !nodesToAdd.ContainsKey(p.position + dir))
                {
                    possibleDirections.Add(dir);
                }
            }
            return possibleDirections;
        }

        void Update()
        {

        }

        /// <summary>
        /// Each boss level gets a new point branching, where possible, from a non-special point;
        /// the point becomes a camera target and is announced through SendEvent.
        /// </summary>
        public void SpawnBossPoint(RoguliteLevelUnlockable[] levels, RoguliteMapSpecification mapSpecification)
        {
            foreach (RoguliteLevelUnlockable level in levels)
            {
                var point = SpawnNewPoint(mapSpecification, false, true);
                ProCamera2D.Instance.AddCameraTarget(point.transform, 1, 1, 0, new Vector2());
                specialPoints.Add(point);
                _usedLevels.Add(level);
                point.GenerateLevel(level);
                point.isSpecial = true;
                point.SendEvent(MapPointEvents.SpecialPointSpawned);
            }
            // The world is re-saved so boss points persist; a world with no saved entry gets one.
            var serializedWorld = GameProfileManager.Instance.gameProfile.GetWorld();
            if (serializedWorld == null)
            {
                Debug.Log("SpawnBossPoint GetWorld is null");
                serializedWorld = new MideRel.WorldDetailesSerialized(this.worldDefinition.worldName, null);
                GameProfileManager.Instance.gameProfile.worlds.Add(serializedWorld);
            }
            serializedWorld.map = Serialize();
        }

        /// <summary>
        /// Raises the size limit by one before growing, so AddNode accepts a new point next to the
        /// chosen parent; if the map was already at its limit, that is the only point added, since
        /// the cells it queues then exceed the limit.
        /// </summary>
        public MapPoint SpawnNewPoint(RoguliteMapSpecification mapSpecification, bool mustBeAtTheEnd = false, bool tryIgnoreSpecials = false)
        {
            additionalLevels++;
            MapPoint lastPoint = null;

            if (mustBeAtTheEnd)
            {
                lastPoint = FindLastNonBlockedPoint();
            }
            else
            {
                lastPoint = FindNonBlockedPoint(tryIgnoreSpecials);
            }

            List<Vector2> possibleDirections = WaysPossibility(lastPoint);
            return AddNodeWithSpawn(lastPoint.position + possibleDirections.PickRandom(), lastPoint, mapSpecification);
        }

        /// <summary>
        /// Walks back from the last point in enumeration order and returns the first one with a
        /// free neighbour cell; index 0, the origin, is never chosen.
        /// </summary>
        MapPoint FindLastNonBlockedPoint()
        {
            for (int i = GeneratedDunegon.Count - 1; i > 0; i--)
            {
                MapPoint point = GeneratedDunegon.ElementAt(i).Value;
                if (WaysPossibility(point).Count > 0)
                {
                    return point;
                }
            }
            Debug.LogError("Nie moge wygenerowac sciezki");
            return null;
        }

        /// <summary>
        /// Picks a random point with a free neighbour cell, skipping the first two in enumeration
        /// order; with tryIgnoreSpecials it first leaves out special points, then falls back to
        /// including them when nothing else qualifies.
        /// </summary>
        MapPoint FindNonBlockedPoint(bool tryIgnoreSpecials = false)
        {
            List<MapPoint> points = new List<MapPoint>();
            for (int i = 0; i < GeneratedDunegon.Count; i++)
            {
                if (i > 1)
                {
                    MapPoint point = GeneratedDunegon.ElementAt(i).Value;
                    if (WaysPossibility(point).Count > 0)
                    {
                        if (!tryIgnoreSpecials)
                        {
                            points.Add(point);
                        }
                        else if (!point.isSpecial)
                        {
                            points.Add(point);
                        }
                    }
                }
            }
            if (points.Count > 0)
            {
                return points.PickRandom();
            }
            else
            {
                if (tryIgnoreSpecials)
                {
                    return FindNonBlockedPoint(false);
                }
                Debug.LogError("Nie moge wygenerowac sciezki");
                return null;
            }
        }




        /// <summary>
        /// Returns a random pick among the non-special points, with no distance check.
        /// </summary>
        MapPoint GetRandomPointEasy()
        {
            List<MapPoint> list = new List<MapPoint>();
            foreach (var pointNode in this.GeneratedDunegon)
            {
                if (!specialPoints.Contains(pointNode.Value))
                {
                    list.Add(pointNode.Value);
                }
            }

            return list.PickRandom();
        }
        /// <summary>
        /// Returns the non-special point whose nearest special point, by graphManager.Length, is
        /// farthest away, or null when every point is special.
        /// </summary>
        MapPoint GetRandomPointHard()
        {
            List<MapPoint> list = new List<MapPoint>();
            foreach (var pointNode in this.GeneratedDunegon)
            {
                if (!specialPoints.Contains(pointNode.Value))
                {
                    list.Add(pointNode.Value);
                }
            }

            // Each candidate keeps its smallest Length to any special point.
            Dictionary<MapPoint, int> weighty = new Dictionary<MapPoint, int>();
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < specialPoints.Count; j++)
                {
                    int weight = graphManager.Length(specialPoints[j], list[i]);
                    if (!weighty.ContainsKey(list[i]))
                    {
                        weighty.Add(list[i], weight);
                    }
                    else
                    {
                        if (weighty[list[i]] > weight)
                        {
                            weighty[list[i]] = weight;
                        }
                    }
                }
            }

            // Sorting ascending, reversing and keeping one yields the largest weight: A 2, B 5, C
            // 3 sorts to A, C, B, reverses to B, C, A and keeps B. Ties fall to the sort, which is
            // not stable.
            var myList = weighty.ToList();
            myList.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));
            myList = ReverseList(myList);
            myList = TakeFromList(myList, 1);

            if (myList.Count > 0)
                return myList.PickRandom().Key;

            return null;
        }

        List<KeyValuePair<MapPoint, int>> ReverseList(List<KeyValuePair<MapPoint, int>> list)
        {
            List<KeyValuePair<MapPoint, int>> reversed = new List<KeyValuePair<MapPoint, int>>();
            for (int i = list.Count - 1; i >= 0; i--)
            {
                reversed.Add(list[i]);
            }
            return reversed;
        }
        List<KeyValuePair<MapPoint, int>> TakeFromList(List<KeyValuePair<MapPoint, int>> list, int count)
        {
            List<KeyValuePair<MapPoint, int>> taken = new List<KeyValuePair<MapPoint, int>>();
            for (int i = 0; i < list.Count; i++)
            {
                if (i >= count)
                    break;
                taken.Add(list[i]);
            }
            return taken;
        }

        /// <summary>
        /// Captures every point, the player's position, the extra-level count and the world name,
        /// and marks the map generated so that Start restores it rather than generating a new one.
        /// </summary>
        public MapSerialized Serialize()
        {
            MapSerialized mapSerialized = new MapSerialized();
            foreach (var node in GeneratedDunegon)
            {
                mapSerialized.mapPoints.Add(node.Value.Serialize());
            }
            // With no current point, charPosition stays at zero, which resolves to the origin on
            // load.
            if (playerManager.currentPoint != null)
                mapSerialized.charPosition = playerManager.currentPoint.transform.position;

            mapSerialized.additionalLevels = additionalLevels;

            mapSerialized.mapName = this.worldDefinition.worldName;
            mapSerialized.Generated = true;

            return mapSerialized;
        }

        /// <summary>
        /// Runs in two passes, because every point must exist in the dictionary before neighbour
        /// links, which refer to other points by position, can be resolved.
        /// </summary>
        void Deserialize(MapSerialized map)
        {
            Debug.Log("Loading map from save file");

            foreach (var node in map.mapPoints)
            {
                GameObject point = Instantiate(pointPrefab, node.pointPosition, Quaternion.identity);
                point.transform.SetParent(this.transform);
                MapPoint pointComponent = point.GetComponent<MapPoint>();

                pointComponent.DeSerialize(node);
                GeneratedDunegon.Add(node.pointPosition, pointComponent);
                // _usedLevels is refilled so it matches the loaded points, as it would after
                // generation.
                _usedLevels.Add(pointComponent.level);
            }
            // The saved position must be the key of a point; otherwise this lookup throws.
            playerManager.currentPoint = GeneratedDunegon[map.charPosition];
            additionalLevels = map.additionalLevels;

            foreach (var node in map.mapPoints)
            {
                // A neighbour equal to Vector2.one means no link; with the default 1.5 tile size
                // no point sits at (1, 1).
                if (node.up != Vector2.one)
                {
                    GeneratedDunegon[node.pointPosition].up = GeneratedDunegon[node.up];
                }
                if (node.down != Vector2.one)
                {
                    GeneratedDunegon[node.pointPosition].down = GeneratedDunegon[node.down];
                }
                if (node.left != Vector2.one)
                {
                    GeneratedDunegon[node.pointPosition].left = GeneratedDunegon[node.left];
                }
                if (node.right != Vector2.one)
                {
                    GeneratedDunegon[node.pointPosition].right = GeneratedDunegon[node.right];
                }
                GeneratedDunegon[node.pointPosition].GenerateLines();
            }
            // The graph is rebuilt so later distance lookups work on the loaded map.
            graphManager = GraphManager.Create(GeneratedDunegon);
        }



        public RoguliteLevel GetRoguliteLevel(string LevelId)
        {
            return this.worldDefinition.GetRoguliteLevel(LevelId);
        }

        public bool ValidateSceneField()
        {
            return this.mapCollection.ValidateSceneField();
        }

        public SceneField[] GetScenes()
        {
            return this.mapCollection.GetScenes();
        }
    }

    [Serializable]
    public class MapSerialized
    {
        public string mapName;
        public bool Generated = false;
        public Vector2 charPosition;
        public int additionalLevels;
        public List<MapPointSerialized> mapPoints = new List<MapPointSerialized>();

        /// <summary>
        /// Finds the saved point at the player's position, or null when none matches.
        /// </summary>
        public MapPointSerialized GetCurrentMapPoint()
        {
            for (int i = 0; i < mapPoints.Count; i++)
            {
                if (mapPoints[i].pointPosition == charPosition)
                {
                    return mapPoints[i];
                }
            }
            return null;
        }

        public int GetCompletedLevels()
        {
            int count = 0;
            foreach (var point in mapPoints)
            {
                if (point.unlocked)
                    count++;
            }
            return count;
        }
    }
}
