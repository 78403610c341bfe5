/*
 * Builds the world map scene in code. Register makes the shared pieces once, the world collection,
 * point prefab, two skeleton assets and region experience data, and registers Map as a closure
 * that passes them to Build on every load; each distinct scene name the worlds list gets an empty
 * builder. Build creates the camera, backgrounds, map manager and party, links the manager and
 * party to each other, and gives the party its UI on one canvas. The small helpers parent new
 * objects under a given transform; Label and UI are internal so the clan panel's builder can reuse
 * them.
 */
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using RogulikeMap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Scenes
{
    /// <summary>
    /// The world map: the camera with its parallax targets, the parallax backgrounds, the map manager
    /// with the point prefab and the world collection, the party with a Valkyrie and a viking avatar
    /// per lobby slot, and the map's UI: key hints, glory bar, player cards, glory counter, clan
    /// minipanel, the clan panel's place (filled by the clan panel's own builder), message box and
    /// fade. Every level and cutscene scene the worlds name is registered as a blank scene: level
    /// gameplay is not in src. The upgrade screen is the scene named Upgrade.
    /// </summary>
    public static class MapScene
    {
        /// <summary>
        /// GameStart loads the map through the Loading scene by this same string, so the two must
        /// match.
        /// </summary>
        public const string Map = "Map";

        public static void Register()
        {
            var collection = MapWorlds.Build();
            var point = PointPrefab();
            var valkyrie = MapWorlds.Valkyrie();
            var viking = MapWorlds.Viking();
            var regionExp = MapWorlds.RegionExp();
            SceneManager.RegisterScene(Map, () => Build(collection, point, valkyrie, viking, regionExp));
            // Distinct keeps a scene that several worlds name to one registration.
            foreach (var scene in collection.GetScenes().Select(s => s.SceneName).Distinct())
            {
                SceneManager.RegisterScene(scene, () => { });
            }
        }

        static void Build(WorldDefinitionCollection collection, GameObject point, SkeletonDataAsset valkyrie, SkeletonDataAsset viking, RegionExpData regionExp)
        {
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(ProCamera2D));
            // At z -10 the camera sits in front of the map background at z 10 and the background
            // tiles at z 20.
            camera.transform.position = new Vector3(0, 0, -10);
            var bloom = camera.AddComponent<Bloom>();
            // Parallax targets with speeds 1 and 0.5, parented to the camera so they follow it.
            Child(camera.transform, "ParallaxCamera (1)").AddComponent<ParallaxSpeedTarget>().SpeedTarget = 1;
            Child(camera.transform, "ParallaxCamera (0.5)").AddComponent<ParallaxSpeedTarget>().SpeedTarget = 0.5f;

            var backgrounds = new GameObject("Backgrounds").AddComponent<BackgroundChooser>().transform;
            Backgrounds(backgrounds, "Hills");
            Backgrounds(backgrounds, "Pines");

            var manager = new GameObject("Map").AddComponent<MapManager>();
            manager.TileWidth = 4;
            manager.TileHeight = 3;
            manager.pointPrefab = point;
            manager.mapCollection = collection;
            manager.mapBackground = Child(manager.transform, "MapBackground").AddComponent<SpriteRenderer>();
            manager.mapBackground.transform.position = new Vector3(0, 0, 10);

            var party = new GameObject("Party").AddComponent<MapPlayerManager>();
            party.mapManager = manager;
            // Manager and party refer to each other; both links are set here.
            manager.playerManager = party;
            party.speed = 0.1f;
            // Built with new, not Range.Get, so this interval is not taken from Range's pool.
            party.speedChange = new Range(0, 0.05f);
            party.tweenType = LeanTweenType.easeInOutQuad;
            // One entry per party size; entry n has n offsets, e.g. three players stand at x -0.4,
            // 0 and 0.4 with the middle one 0.2 higher.
            party.positions = new[]
            {
                Positions("1", new Vector2(0, 0)),
                Positions("2", new Vector2(-0.3f, 0), new Vector2(0.3f, 0)),
                Positions("3", new Vector2(-0.4f, 0), new Vector2(0, 0.2f), new Vector2(0.4f, 0)),
                Positions("4", new Vector2(-0.45f, 0), new Vector2(-0.15f, 0.2f), new Vector2(0.15f, 0.2f), new Vector2(0.45f, 0))
            };
            // Four Valkyries and four vikings, all inactive when built.
            party.Valkyries = Avatars(party.transform, "Valkyrie", valkyrie);
            party.Vikings = Avatars(party.transform, "Viking", viking);
            party.bloom = bloom;
            party.upgradeScreen = MapWorlds.Scene(UpgradeScene.Name);
            party.regionExpData = regionExp;

            // A plain canvas object; every UI element below is placed by local position under it.
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            party.buttonHints = Label(canvas, "KeyHints", "", new Vector2(0, -500));

            var glory = UI(canvas, "GloryBar", new Vector2(0, 500));
            glory.AddComponent<DualSlider>();
            var bar = glory.AddComponent<MapExpSlider>();
            bar.expLabel = Label(glory.transform, "Glory", "", Vector2.zero);
            bar.upgradeButtonHint = Label(glory.transform, "UpgradeHint", "", new Vector2(300, 0)).gameObject;
            bar.upgradeButtonHint.AddComponent<RuntimeLocalizeField>().Key = "menu.map.enterUpgrade";

            // Four cards for player ids 0 to 3, spaced 460 apart from x -700 to 680.
            for (int i = 0; i < 4; i++)
            {
                var card = UI(canvas, "PlayerCard " + (i + 1), new Vector2(-700 + 460 * i, -420)).AddComponent<MapPlayerStats>();
                card.playerId = i;
                card.frame = card.gameObject.AddComponent<Image>();
                card.playerName = Label(card.transform, "Name", "", new Vector2(0, 20));
                // The stats label starts out holding a format string with four placeholders, in
                // ATK, DEF, HP, SPI order.
                card.stats = Label(card.transform, "Stats", "ATK {0}  DEF {1}  HP {2}  SPI {3}", new Vector2(0, -20));
            }
            Label(canvas, "CollectedGlory", "", new Vector2(800, 500)).gameObject.AddComponent<AllPlayerPoints>();

            party.clanMinipanel = UI(canvas, "ClanMinipanel", new Vector2(-800, 500));
            party.clanImage = UI(party.clanMinipanel.transform, "ClanImage", Vector2.zero).AddComponent<Image>();
            party.clanName = Label(party.clanMinipanel.transform, "ClanName", "", new Vector2(0, -60));
            party.changeClanButtons = new[] { Label(party.clanMinipanel.transform, "ClanLeft", "<", new Vector2(-80, 0)).gameObject, Label(party.clanMinipanel.transform, "ClanRight", ">", new Vector2(80, 0)).gameObject };
            party.ClanPanel = UI(canvas, "ClanPanel", Vector2.zero);
            // The builder also puts an EventSystem at the scene root and the save-failed popup on
            // the canvas, so hiding the panel afterwards does not hide the popup.
            ClanPanelAssets.Build(party.ClanPanel, canvas);
            party.ClanPanel.SetActive(false);

            var box = UI(canvas, "MessageBox", Vector2.zero).AddComponent<MessageBox>();
            box.panel = UI(box.transform, "Panel", Vector2.zero);
            box.panel.AddComponent<Image>();
            box.label = Label(box.panel.transform, "Text", "", new Vector2(0, 60));
            // Yes and No report true and false through SendResult; the panel starts hidden.
            box.yesButton = DialogButton(box.panel.transform, "Yes", new Vector2(-150, -60), () => box.SendResult(true));
            box.noButton = DialogButton(box.panel.transform, "No", new Vector2(150, -60), () => box.SendResult(false));
            box.panel.SetActive(false);
            party.messageBox = box;

            var fade = UI(canvas, "Fade", Vector2.zero);
            // The fade image starts fully transparent; fadeOut targets this object with black over
            // 0.5 seconds.
            fade.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            party.fadeOut = fade.AddComponent<LeanTweenColor>();
            party.fadeOut.useAtStart = false;
            party.fadeOut.colorObj = fade;
            party.fadeOut.colorTo = Color.black;
            party.fadeOut.time = 0.5f;
        }

        /// <summary>
        /// A map point: its region background, the revealed area under the fog, the encounter marker
        /// with its completed and out-of-reach marks, and the four lines to its neighbours.
        /// </summary>
        static GameObject PointPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("MapPoint");
            var point = prefab.AddComponent<MapPoint>();
            point.PointXRange = new Range(-1.2f, 1.2f);
            point.PointYRange = new Range(-0.8f, 0.8f);
            point.background = Child(prefab.transform, "Background").AddComponent<SpriteRenderer>();
            point.FogCenter = Figure(prefab.transform, "FogCenter");
            // The fog centre and the completed mark start hidden, while the out-of-reach mark
            // starts shown.
            point.FogCenter.SetActive(false);
            point.encounter = Figure(prefab.transform, "Encounter");
            point.encounterComplete = Figure(point.encounter.transform, "Complete");
            point.encounterComplete.SetActive(false);
            point.encounterOutOfReach = Figure(point.encounter.transform, "OutOfReach");
            // The array follows Up, Down, Left, Right as indices 0 to 3; each line has two
            // positions, one segment.
            point.lineRenderers = new[] { "Up", "Down", "Left", "Right" }.Select(side =>
            {
                var line = Child(prefab.transform, "Line " + side).AddComponent<LineRenderer>();
                line.positionCount = 2;
                return line;
            }).ToArray();
            return prefab;
        }

        /// <summary>A background set: one layer of two tiles, each with trees culled off screen and fog that stays.</summary>
        static void Backgrounds(Transform parent, string name)
        {
            var background = Child(parent, name).AddComponent<BackgroundManager>();
            var layer = Child(background.transform, "BackgroundLevel1");
            for (int i = 0; i < 2; i++)
            {
                var tile = Figure(layer.transform, name + " " + (i + 1));
                // Tiles sit 10 apart in x, at 0 and 10, and at z 20 behind the map background.
                tile.transform.localPosition = new Vector3(10 * i, 0, 20);
                Figure(tile.transform, "Trees");
                Figure(tile.transform, "fog");
            }
            // Each set has just this one layer.
            background.Layers = new[] { new BackgroundManager.BackgroundLayer { BackgroundsParent = layer } };
        }

        static PlayerPositions Positions(string players, params Vector2[] positions)
        {
            return new PlayerPositions { players = players, positions = positions };
        }

        static MapPlayerAvatar[] Avatars(Transform party, string name, SkeletonDataAsset data)
        {
            // Enumerable.Range(1, 4) yields 1 to 4, giving names such as "Valkyrie 1" to "Valkyrie
            // 4".
            return Enumerable.Range(1, 4).Select(i =>
            {
                var avatar = Child(party, name + " " + i).AddComponent<MapPlayerAvatar>();
                avatar.skeleton = Child(avatar.transform, "Skeleton").AddComponent<SkeletonAnimation>();
                avatar.skeleton.skeletonDataAsset = data;
                avatar.gameObject.SetActive(false);
                return avatar;
            }).ToArray();
        }

        static RewiredButton DialogButton(Transform parent, string name, Vector2 position, Action click)
        {
            var button = UI(parent, name, position);
            button.AddComponent<Image>();
            var rewired = button.AddComponent<RewiredButton>();
            rewired.changeType = RewiredButton.ChangeMode.Sprite;
            rewired.IdleSprite = Sprite.Create("button");
            rewired.SelectedSprite = Sprite.Create("button selected");
            rewired.label = Label(button.transform, "Label", "", Vector2.zero);
            // The lambda adapts the Action to the onClick listener.
            rewired.onClick.AddListener(() => click());
            return rewired;
        }

        internal static Text Label(Transform parent, string name, string text, Vector2 position)
        {
            // Text goes on a new RectTransform object, so a label is a UI element like any other.
            var label = UI(parent, name, position).AddComponent<Text>();
            label.text = text;
            return label;
        }

        internal static GameObject UI(Transform parent, string name, Vector2 position)
        {
            var ui = new GameObject(name, typeof(RectTransform));
            // SetParent keeps the world position, but localPosition is set right after, so the
            // given position is always relative to the parent.
            ui.transform.SetParent(parent);
            // The Vector2 converts to a Vector3 with z 0.
            ui.transform.localPosition = position;
            return ui;
        }

        static GameObject Figure(Transform parent, string name)
        {
            var child = Child(parent, name);
            // Each figure's sprite is named after the object, such as Trees, fog or Encounter.
            child.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
            return child;
        }

        static GameObject Child(Transform parent, string name)
        {
            // A plain Transform, used for the scene objects that are not UI.
            var child = new GameObject(name);
            child.transform.SetParent(parent);
            return child;
        }
    }
}
