/*
 * Acts as one node of the rogulite map grid. It links to up to four neighbour points, places its
 * encounter marker on a random edge of its area, draws lines to its neighbours, and tracks
 * visited, unlocked, fog and availability state. GenerateLines reads the neighbours' encounter
 * world positions, so the lines are final only once those encounters have been placed by
 * GenerateEncounter or DeSerialize. Visit and Unlock spread fog removal and availability to
 * neighbours. Serialize and DeSerialize round-trip the state through MapPointSerialized, and
 * DeSerialize replays the visual steps.
 */
using System.Linq;
using UnityEngine;

namespace RogulikeMap
{
    [System.Serializable]
    public class MapPoint : MonoBehaviour, IHaveEventHub<MapPoint, MapPointEventsArgs, MapPointEvents>
    {


        /// <summary>
        /// Null means no connection on that side; Unlock, GenerateLines and Serialize all skip null
        /// neighbours.
        /// </summary>
        public MapPoint left, right, up, down;

        public Vector2 position; //grid position, you control this in the inspector

        //mark up,down,left,right connection
        public LineRenderer[] lineRenderers;

        /// <summary>
        /// Local-space bounds for the encounter marker: GenerateEncounter uses Min and Max as the
        /// edges and RandomValue for the other axis.
        /// </summary>
        public Range PointXRange;
        public Range PointYRange;

        public GameObject FogCenter;

        public bool visited = false;
        public bool unlocked = false; //if interactable object was unlocked
        public bool fogRemoved = false;
        public bool autoUnlockable = false;
        public bool markedAvailable = false; //marked as potentionally available as next node
        public bool closed = false;

        public GameObject encounter;
        public GameObject encounterComplete;
        public GameObject encounterOutOfReach;
		/// <summary>
		/// Cached from encounter in Start; Colorize also fetches it if it is called before Start
		/// has run.
		/// </summary>
		private SpriteRenderer marker;
        public EventHub<MapPoint, MapPointEventsArgs, MapPointEvents> _eventHub = new EventHub<MapPoint, MapPointEventsArgs, MapPointEvents>();

        /// <summary>
        /// Set by the first GenerateEncounter or by DeSerialize, so the encounter is placed once
        /// and a loaded position is never re-rolled.
        /// </summary>
        private bool _encounterSet = false;

        public bool isSpecial = false;

        public RoguliteLevel level;
        public SpriteRenderer background;

        private int backgroundId = -1; //bacause i save/load command back, it should be -1 if not loaded.

        public void Start()
        {
            marker = encounter.GetComponent<SpriteRenderer>();
        }


        /// <summary>
        /// Also overwrites autoUnlockable with the level definition's value, and each call
        /// instantiates another copy of the level icon under the encounter.
        /// </summary>
        public void GenerateLevel(RoguliteLevel level)
        {
            this.level = level;
            this.autoUnlockable = level.autoUnlockable;

            //is this not from savegame? Let roll backdround then.
            if (backgroundId == -1)
            {
                // A background id restored by DeSerialize is kept; only -1 triggers a new random
                // pick for the level's region.
                backgroundId = MapManager.Instance.worldDefinition.GetRandomBackgroundIDForType(level.levelClass);
            }
            background.sprite = MapManager.Instance.worldDefinition.GetBackground(level.levelClass, backgroundId);


            if (level.icon != null)
            {
                GameObject icon = Object.Instantiate(level.icon);
                icon.transform.SetParent(encounter.transform);
                icon.transform.localPosition = Vector3.zero;
            }
        }

        public void SendEvent(MapPointEvents mapPointEvent)
        {
            // Sends the event through this point's own hub, with the point itself as sender.
            EventHub.Invoke(this, new MapPointEventsArgs(mapPointEvent));
        }

        public void GenerateEncounter()
        {
            if (_encounterSet == false)
            {
                // A point at grid position (0,0) keeps its encounter where the prefab placed it,
                // but is still marked as set.
                if (position != Vector2.zero)
                {
                    Vector2 trans;
                    //randomly generate points at the encounter left right, up or down
                    if (Random.value > 0.5f)
                    {
                        if (Random.value > 0.5f)
                        {
                            //Right
                            trans = new Vector2(PointXRange.Max, PointYRange.RandomValue);
                        }
                        else
                        {
                            //Left
                            trans = new Vector2(PointXRange.Min, PointYRange.RandomValue);
                        }
                    }
                    else
                    {
                        //up OR down
                        if (Random.value > 0.5f)
                        {
                            //Up
                            trans = new Vector2(PointXRange.RandomValue, PointYRange.Max);
                        }
                        else
                        {
                            //Down
                            trans = new Vector2(PointXRange.RandomValue, PointYRange.Min);
                        }
                    }
                    // Two coin flips pick a side with a quarter chance each. For example, right
                    // gives x = PointXRange.Max and y a random value in PointYRange, applied in
                    // local space.
                    encounter.transform.localPosition = trans;
                }
                _encounterSet = true;
            }
        }

        public void GenerateLines()
        {
            // Each side writes to a fixed renderer slot (0 up, 1 down, 2 left, 3 right), so
            // lineRenderers needs an entry for every side that has a neighbour.
            if (up != null)
            {
                CreateLine(encounter.transform.position, up.encounter.transform.position, 0);
            }
            if (down != null)
            {
                CreateLine(encounter.transform.position, down.encounter.transform.position, 1);
            }
            if (left != null)
            {
                CreateLine(encounter.transform.position, left.encounter.transform.position, 2);
            }
            if (right != null)
            {
                CreateLine(encounter.transform.position, right.encounter.transform.position, 3);
            }

            //Verify if point is visible
            if (unlocked)
            {
                // Calling Unlock again for a point already flagged unlocked, such as one loaded
                // from a save, re-shows its complete object and reopens its neighbours.
                Unlock();
            }
        }

        private void CreateLine(Vector2 p1, Vector2 p2, int id)
        {
            var lr = lineRenderers[id];

            lr.SetPosition(0, p1);
            lr.SetPosition(1, p2);

            lr.startWidth = 0.2f;
            lr.endWidth = 0.2f;
        }

        /// <summary>
        /// Marks the point visited and clears its fog. An auto-unlockable point also opens its
        /// neighbours through Unlock(true), which leaves its own unlocked flag and complete object
        /// untouched.
        /// </summary>
        public void Visit()
        {
            visited = true;
            RemoveFog();
            //And go to another points
            if (autoUnlockable)
            {
                Unlock(true);
            }

        }

        public void Available()
        {
            // Hides the out-of-reach overlay and sets the flag; nothing here checks fog or
            // connections.
            encounterOutOfReach.SetActive(false);
            markedAvailable = true;
        }

        /// <summary>
        /// With asStore false, the point counts as unlocked and shows its complete object. In both
        /// modes, the point and every existing neighbour lose their fog and are marked available.
        /// Neighbours are not unlocked, so this opens the map only one step outward.
        /// </summary>
        public void Unlock(bool asStore = false)
        {
            bool markedAvailable = true;

            if (asStore == false)
            {
                unlocked = true;
                encounterComplete.SetActive(true);
            }
            //Remove fog from where you can go
            RemoveFog();
            Available();

            if (up != null)
            {
                up.RemoveFog();
                if (markedAvailable)
                    up.Available();
            }
            if (down != null)
            {
                down.RemoveFog();
                if (markedAvailable)
                    down.Available();
            }
            if (left != null)
            {
                left.RemoveFog();
                if (markedAvailable)
                    left.Available();
            }
            if (right != null)
            {
                right.RemoveFog();
                if (markedAvailable)
                    right.Available();
            }
        }


        public void RemoveFog()
        {
            fogRemoved = true;

            // Records the fog as removed and activates FogCenter; repeated calls give the same
            // state.
            FogCenter.SetActive(true);
        }

        public void Colorize(Color color)
        {
            if (marker == null)
            {
                marker = encounter.GetComponent<SpriteRenderer>();
            }
            marker.color = color;
        }

        /// <summary>
        /// Stores world positions cut to Vector2. level must be set, since its LevelId is read.
        /// </summary>
        public MapPointSerialized Serialize()
        {
            var sp = new MapPointSerialized();
            sp.encounterPosition = encounter.transform.position;
            sp.roguliteLevelId = level.LevelId;
            sp.pointPosition = transform.position;
            sp.visited = this.visited;
            sp.unlocked = this.unlocked;
            sp.isSpecial = this.isSpecial;
            sp.autoUnlockable = this.autoUnlockable;
            sp.markedAvailable = this.markedAvailable;
            sp.fogRemoved = this.fogRemoved;
            sp.backgroundId = this.backgroundId;
            if (up != null)
                sp.up = up.transform.position;
            if (down != null)
                sp.down = down.transform.position;
            if (left != null)
                sp.left = left.transform.position;
            if (right != null)
                sp.right = right.transform.position;
            return sp;
        }

        /// <summary>
        /// Restores in this order: the encounter position (marked as set, so GenerateEncounter
        /// leaves it alone), the level, the flags, then the fog, availability and visit visuals.
        /// Grid position and background id come last, before GenerateLevel, so the saved background
        /// is reused instead of rolled.
        /// </summary>
        public void DeSerialize(MapPointSerialized mp)
        {
            encounter.transform.position = mp.encounterPosition;
            level = MapManager.Instance.GetRoguliteLevel(mp.roguliteLevelId);
            _encounterSet = true;
            this.isSpecial = mp.isSpecial;
            visited = mp.visited;
            unlocked = mp.unlocked;
            // Visit below reads this saved value; GenerateLevel at the end then replaces it with
            // the level definition's autoUnlockable.
            autoUnlockable = mp.autoUnlockable;
            markedAvailable = mp.markedAvailable;
            if (mp.fogRemoved)
            {
                RemoveFog();
            }
            if (mp.markedAvailable)
            {
                Available();
            }
            if (mp.visited)
            {
                Visit();
            }
            position = mp.pointPosition;
            backgroundId = mp.backgroundId;
            GenerateLevel(this.level);
        }

        #region IHaveEventHub implementation

        public EventHub<MapPoint, MapPointEventsArgs, MapPointEvents> EventHub
        {
            get
            {
                return this._eventHub;
            }
        }

        #endregion

    }
}
