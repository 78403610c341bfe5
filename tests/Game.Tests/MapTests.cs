/*
 * Drives the map scene end to end through the GameTest harness. ToMap loads the menu and waits
 * until the map is the active scene. BackToMap sets the first lobby player's glory and then
 * re-enters the map through the loading scene. Press and Step push Rewired input for player 0 and
 * advance frames; a walk needs about 60 frames and entering a level about 40. Most tests read the
 * MapManager, player manager and game profile singletons after ToMap. A few build small scenes of
 * their own with EngineLoop.Build to check parallax, graph paths and a colour tween.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using GameGlobals;
using MideRel;
using Rewired;
using RogulikeMap;
using Scenes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The map as the start reaches it: Menu, the start, Loading, then Map; the party driven by input.
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each read fetches the current singleton, and a reloaded scene's new
    /// instances are seen.
    /// </summary>
    private static MapManager Map => MapManager.Instance;
    private static MapPlayerManager Party => Map.playerManager;
    private static GameProfile Game => GameProfileManager.Instance.gameProfile;
    private static string Scene => SceneManager.GetActiveScene().name;

    private static void ToMap()
    {
        // The menu load hands on through the start and loading scenes; the extra five frames let
        // the map become active before its name is checked.
        Load(GameScenes.Menu, 3);
        Frames(5);
        Assert.Equal(MapScene.Map, Scene);
    }

    /// <summary>Back on the map from a level where the first player collected this much glory.</summary>
    private static void BackToMap(int glory = 0)
    {
        // Set before the load so the map finds the glory when it arrives; the milestone test shows
        // the map then resets it to 0.
        LobbyPlayersManager.Instance.LobbyPlayers[0].profile.levelStatistics.collectedGlorry = glory;
        CustomSceneManager.LoadWithLoading(MapScene.Map);
        Frames(5);
    }

    private static void Press(string action, bool negative = false, int frames = 0)
    {
        // negative presses the axis the other way, for down or left. At least one frame is always
        // run so the press is read.
        ReInput.Press(0, action, negative);
        Frames(1 + frames);
    }

    /// <summary>Presses the direction from the party's point to its neighbour and waits out the walk.</summary>
    private static void Step(MapPoint to)
    {
        var from = Party.currentPoint;
        // Up or down uses MovementY, otherwise MovementX, and down or left is negative; for
        // example, a target at from.left gives MovementX negative. The 60 extra frames, 61 in all,
        // cover the walk.
        Press(from.up == to || from.down == to ? "MovementY" : "MovementX", from.down == to || from.left == to, 60);
    }

    /// <summary>
    /// Null links are dropped, in the order up, down, left, right, so [0] is the first existing
    /// link in that order.
    /// </summary>
    private static MapPoint[] Neighbours(MapPoint point) => new[] { point.up, point.down, point.left, point.right }.Where(p => p != null).ToArray();

    [Fact]
    public void ASeededMapHasItsPointsAndLevelsInOrder()
    {
        // Logged captures the log lines written while ToMap runs, so the generation message can be
        // checked.
        var log = Logged(ToMap);

        var world = Map.worldDefinition;
        var points = Map.GeneratedDunegon.Values.ToList();
        Assert.Contains("Generating new map, name: World1 (desired: World1)", log);
        // Eleven points in all. The order string below has eight characters, so three of them are
        // flagged special.
        Assert.Equal(9 + 1 + 1, points.Count);
        Assert.Same(world.tileZeroLevel, Map.GeneratedDunegon[Vector2.zero].level);
        Assert.Same(world.EndingLevels[0], points.Last().level);
        // Every point has its own level id; a repeated level would make the distinct count
        // smaller.
        Assert.Equal(points.Count, points.Select(p => p.level.LevelId).Distinct().Count());
        Assert.Single(points, p => world.SpecialLevels.Contains(p.level));
        // A level in neither the easy nor the standard list counts as H. Non-special points must
        // run easy, then standard, then hard in generation order.
        var order = string.Concat(points.Where(p => !p.isSpecial).Select(p => world.EasyLevels.Contains(p.level) ? 'E' : world.StandardLevels.Contains(p.level) ? 'S' : 'H'));
        Assert.Equal("EEESSSHH", order);
        // The point at the origin links to exactly one neighbour.
        Assert.Single(Neighbours(Map.GeneratedDunegon[Vector2.zero]));
        // The profile's saved map holds one entry for each generated point.
        Assert.Equal(points.Count, Game.GetWorld().map.mapPoints.Count);
        Assert.True(Game.GetWorld().map.Generated);
    }

    [Fact]
    public void AWorldShortOfEasyLevelsLeavesOnePointWithoutALevel()
    {
        ToMap();
        // Drops two easy levels from the world definition before regenerating, so the generator
        // runs short of easy levels.
        Map.worldDefinition.EasyLevels.RemoveRange(0, 2);

        // Regenerates the map; the five frames let generation finish before the points are read.
        Map.CleanMap();
        Frames(5);

        var points = Map.GeneratedDunegon.Values.ToList();
        Assert.Equal(9 + 1 + 1, points.Count);
        // The point count stays at 11; the shortfall shows up as exactly one point whose level has
        // an empty id.
        Assert.Single(points, p => string.IsNullOrEmpty(p.level.LevelId));
        Assert.Equal(points.Count, Game.GetWorld().map.mapPoints.Count);
    }

    [Fact]
    public void AMoveOnArrivalVisitsThePoint()
    {
        ToMap();
        var next = Neighbours(Party.currentPoint)[0];
        Assert.False(next.visited);

        // Same direction choice as Step, but with only one frame, so the party can be seen
        // mid-walk.
        Press(Party.currentPoint.down == next ? "MovementY" : "MovementX", Party.currentPoint.down == next || Party.currentPoint.left == next);
        // While walking, the party is at no point.
        Assert.Null(Party.currentPoint);
        // Sixty frames finish the walk.
        Frames(60);

        Assert.Same(next, Party.currentPoint);
        // Arrival marks the point visited, removes its fog and shows its fog centre.
        Assert.True(next.visited && next.fogRemoved && next.FogCenter.activeSelf);
        // Compared as Vector2 so any difference in z is ignored.
        Assert.Equal((Vector2)next.encounter.transform.position, (Vector2)Party.Valkyries[0].transform.position);
        Assert.Equal("idle", Party.Valkyries[0].skeleton.AnimationName);
    }

    [Fact]
    public void AMoveToAPointNotYetReachableIsRefused()
    {
        ToMap();
        var origin = Party.currentPoint;
        var next = Neighbours(origin)[0];
        Step(next);
        var position = Party.Valkyries[0].transform.position;

        // A second neighbour beyond next, not yet reachable. The move is refused: the party stays
        // at next and does not move.
        Step(Neighbours(next).First(p => p != origin));

        Assert.Same(next, Party.currentPoint);
        Assert.Equal(position, Party.Valkyries[0].transform.position);
        // Stepping back to the point it came from is allowed.
        Step(origin);
        Assert.Same(origin, Party.currentPoint);
    }

    [Fact]
    public void EnteringALevelLoadsItsSceneThroughLoading()
    {
        ToMap();
        var next = Neighbours(Party.currentPoint)[0];
        Step(next);

        // ActionA on the current point enters its level; the 40 frames cover the loading scene.
        var log = Logged(() => Press("ActionA", false, 40));

        Assert.Contains("Loading scene " + next.level.startingLevel.SceneName, log);
        Assert.Equal(next.level.startingLevel.SceneName, Scene);
        // The profile keeps the level class as the enum's string.
        Assert.Equal(next.level.levelClass.ToString(), Game.currentLevelClass);
        // The profile records the entered point's position as the character position.
        Assert.Equal((Vector2)next.transform.position, Game.GetWorld().map.charPosition);
    }

    [Fact]
    public void AStoredMapIsRestoredEqualOnTheWayBack()
    {
        ToMap();
        var next = Neighbours(Party.currentPoint)[0];
        Step(next);
        Press("ActionA", false, 40);
        // Snapshot of the saved map taken once the level has been entered.
        var stored = JsonUtility.ToJson(Game.GetWorld().map);

        var log = Logged(() => BackToMap());

        Assert.Contains("Loading map from save file", log);
        // The map rebuilt from the save must serialize to the same JSON as the snapshot.
        Assert.Equal(stored, JsonUtility.ToJson(Map.Serialize()));
        Assert.Equal((Vector2)next.transform.position, (Vector2)Party.currentPoint.transform.position);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void APendingUpgradeAsksWhetherToEnterTheLevelOrUpgrade(bool enter)
    {
        ToMap();
        // 8000 is the first milestone (CalculateMilestone(1) in ProfileTests), so this glory
        // leaves a level to upgrade.
        BackToMap(8000);
        Assert.True(Game.thereIsLevelToUpgrade);

        // ActionA now opens a message box instead of entering the level.
        Press("ActionA", false, 15);
        Assert.True(Party.messageBox.panel.activeSelf);
        Assert.Equal(LocalizationDictionary.I.Get("menu.map.pendingUpgrade"), Party.messageBox.label.text);
        Assert.Equal("Upgrade", Party.messageBox.noButton.label.text);
        if (enter)
        {
            // Moves the selection off the default button. Without this move, submit picks the
            // button labelled Upgrade.
            Press("UIHorizontal", true);
        }
        var log = Logged(() => Press("UISubmit", false, 40));

        Assert.Contains(enter ? "Loading scene Level_Village" : "Loading scene Upgrade", log);
        Assert.Equal(enter ? "Level_Village" : UpgradeScene.Name, Scene);
    }

    [Fact]
    public void GloryReachingAMilestoneRaisesTheValkyrieLevel()
    {
        ToMap();
        // 9000 glory passes the 8000 milestone, so one Valkyrie level should be gained.
        BackToMap(9000);
        var bar = Object.FindObjectOfType<MapExpSlider>();
        // After 80 frames the level is still 0, because the bar has not yet reached the milestone;
        // by 150 frames it has.
        Frames(80);
        Assert.Equal(0, Game.valkyrieLevel);

        Frames(70);

        Assert.Equal(1, Game.valkyrieLevel);
        Assert.Equal(1, Game.levelsToUpgrade);
        Assert.Equal(9000, Game.expSliderValue);
        Assert.Equal("9,000/20,500", bar.expLabel.text);
        // The glory has moved into the game profile, so the player's collected amount is zeroed.
        Assert.Equal(0, LobbyPlayersManager.Instance.LobbyPlayers[0].profile.levelStatistics.collectedGlorry);
        // Start then opens the upgrade scene.
        Assert.Contains("Loading scene Upgrade", Logged(() => Press("Start", false, 40)));
    }

    [Fact]
    public void ParallaxTilesStepForwardAndBackAtTheSameSwitchPoints()
    {
        ToMap();
        // Frees the camera from the party so the test can place it by hand.
        ProCamera2D.Instance.RemoveAllCameraTargets();
        var tiles = GameObject.Find("BackgroundLevel1").transform;
        float FirstTileAfterCameraAt(float x)
        {
            Camera.main.transform.position = new Vector3(x, 0, -10);
            // Two frames let the background manager react to the new camera position.
            Frames(2);
            return tiles.GetChild(0).localPosition.x;
        }

        // Two tiles 10 apart. At x 16 the first tile jumps ahead to 20, at x 4 it is back at 0,
        // and at 14 it stays at 0. So both directions switch between 14 and 16.
        Assert.Equal(20, FirstTileAfterCameraAt(16));
        Assert.Equal(0, FirstTileAfterCameraAt(4));
        Assert.Equal(10, tiles.GetChild(1).localPosition.x);
        Assert.Equal(0, FirstTileAfterCameraAt(14));
        Assert.Equal(20, FirstTileAfterCameraAt(16));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AParallaxLayerAwayFromTheOriginSwitchesAtItsOwnTiles(bool speedTarget)
    {
        Transform camera = null, tiles = null;
        EngineLoop.Build(() =>
        {
            camera = new GameObject("Main Camera").transform;
            var view = new GameObject("ParallaxCamera (1)");
            view.transform.SetParent(camera);
            // A speed target holds the layer at its own x, so it stands where the layer is.
            view.transform.localPosition = new Vector3(speedTarget ? 50 : 0, 0, 0);
            if (speedTarget)
                view.AddComponent<ParallaxSpeedTarget>().SpeedTarget = 1;
            var manager = new GameObject("Hills").AddComponent<BackgroundManager>();
            manager.transform.SetParent(new GameObject("Backgrounds").AddComponent<BackgroundChooser>().transform);
            // The layer sits at x 50, so its tiles stand at world x 50 and 60.
            manager.transform.position = new Vector3(50, 0, 0);
            tiles = new GameObject("BackgroundLevel1").transform;
            tiles.SetParent(manager.transform, false);
            for (int i = 0; i < 2; i++)
            {
                var tile = new GameObject("Hills " + i).transform;
                tile.SetParent(tiles, false);
                tile.localPosition = new Vector3(10 * i, 0, 0);
            }
            // The single layer moves the children of tiles.
            manager.Layers = new[] { new BackgroundManager.BackgroundLayer { BackgroundsParent = tiles.gameObject } };
        });
        float FirstTileAfterCameraAt(float x)
        {
            camera.position = new Vector3(x, 0, -10);
            Frames(2);
            return tiles.GetChild(0).localPosition.x;
        }

        // Camera at 54 keeps the first tile at 0, and at 66 moves it to 20, world x 70. Moving
        // back restores it, with or without a speed target.
        Assert.Equal(0, FirstTileAfterCameraAt(54));
        Assert.Equal(20, FirstTileAfterCameraAt(66));
        Assert.Equal(0, FirstTileAfterCameraAt(54));
        Assert.Equal(10, tiles.GetChild(1).localPosition.x);
    }

    [Fact]
    public void ValkyriesWithoutASkinTakeAnyButTheDefaultOne()
    {
        // Four players, so four Valkyries are on the map.
        ReInput.Configure(4);
        ToMap();
        var skins = Party.Valkyries.Select(v => v.skeleton.skeleton.Skin.Name).ToList();
        for (int i = 0; i < 4; i++)
        {
            // Five map loads in all gather skins; none may be the default skin, and red must turn
            // up at least once.
            BackToMap();
            skins.AddRange(Party.Valkyries.Select(v => v.skeleton.skeleton.Skin.Name));
        }

        Assert.DoesNotContain("default", skins);
        Assert.Contains("red", skins);
    }

    [Fact]
    public void ABossPointSpawnedWhileTheWorldHasNoSavedEntryIsSavedWithTheMap()
    {
        ToMap();
        // This story status leads to a boss point.
        Game.AddStoryStatus(ProfileAssets.Story("TrollAwakened"));
        BackToMap();
        // Clearing the worlds means the profile has no saved entry when the boss point spawns.
        Game.worlds.Clear();

        // 300 frames let the boss point appear and any cinematic finish; user input must be
        // unblocked afterwards.
        Frames(300);

        var boss = Map.GeneratedDunegon.Values.Last();
        Assert.Same(Map.worldDefinition.bossLevels[0], boss.level);
        // The boss point's level id must be stored as the last point of the saved map.
        Assert.Equal(boss.level.LevelId, Game.GetWorld().map.mapPoints.Last().roguliteLevelId);
        Assert.False(GameGlobals.Global.blockUserInputCinematic);
    }

    [Fact]
    public void NoPathLeadsToAPointNoRoadReaches()
    {
        var start = new GameObject("Start").AddComponent<MapPoint>();
        var finish = new GameObject("Finish").AddComponent<MapPoint>();
        // Two points with no links between them.
        var graph = GraphManager.Create(new Dictionary<Vector2, MapPoint> { [Vector2.zero] = start, [Vector2.right] = finish });

        // No path is found between the unlinked points, and a point's length to itself is 0.
        Assert.Null(graph.shortest_path(start, finish));
        Assert.Equal(0, graph.Length(start, start));
    }

    [Fact]
    public void AColourTweenWithACurveDelayWaitsTheDelayItChecked()
    {
        var fade = new GameObject("Fade", typeof(SpriteRenderer)).AddComponent<LeanTweenColor>();
        // With useAtStart off, the tween runs only when Invoke is called.
        fade.useAtStart = false;
        fade.colorObj = fade.gameObject;
        fade.colorTo = Color.black;
        fade.time = 0.1f;
        // The curve's first key is 0.5, and one step is taken on each use.
        fade.NewDelay = new FloatOptionalRange { UseCurve = true, Curve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 0)), CurveStepEachUse = 1 };

        fade.Invoke();
        Frames(20);
        // Still white after 20 frames, while the delay holds, and black after 40.
        Assert.Equal(Color.white, fade.GetComponent<SpriteRenderer>().color);
        Frames(20);
        Assert.Equal(Color.black, fade.GetComponent<SpriteRenderer>().color);
    }
}
