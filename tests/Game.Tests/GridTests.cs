/*
 * Tests for GridManager and GridRollManager on grid sections placed along x. Each test moves the
 * camera or a target, advances frames, and checks which sections are active, where they sit and
 * which sides carry portals. Sections creates one GridComponent per x under a parent, and Portals
 * lists the sides of a grid's portal components.
 */
using System.Collections.Generic;
using Apex.WorldGeometry;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Xunit;

/// <summary>
/// Grid sections streamed as the camera or a target moves right through a level.
/// </summary>
public class GridTests : GameTest
{
    private static List<GridComponent> Sections(Transform parent, params float[] xs)
    {
        var grids = new List<GridComponent>();
        foreach (var x in xs)
        {
            // Sections are named by their index, Section0, Section1 and so on.
            var grid = new GameObject("Section" + grids.Count).AddComponent<GridComponent>();
            grid.transform.SetParent(parent);
            grid.transform.position = new Vector3(x, 0, 0);
            grids.Add(grid);
        }
        return grids;
    }

    private static List<NeighbourPosition> Portals(GridComponent grid)
    {
        return new List<GridPortalComponent>(grid.GetComponents<GridPortalComponent>()).ConvertAll(p => p.side);
    }

    [Fact]
    public void GridManagerLoadsAndConnectsTheNextSectionAsTheCameraPasses()
    {
        GridManager manager = null;
        GridComponent before = null;
        List<GridComponent> grids = null;
        ProCamera2D camera = null;
        EngineLoop.Build(() =>
        {
            camera = new GameObject("Camera").AddComponent<ProCamera2D>();
            // A section outside the manager, at x -50, is initialized by hand before the manager
            // starts.
            before = new GameObject("PreviousPart").AddComponent<GridComponent>();
            before.transform.position = new Vector3(-50, 0, 0);
            manager = new GameObject("World").AddComponent<GridManager>();
            manager.IsStarting = true;
            grids = Sections(manager.transform, 50, 150, 250);
        });
        before.Initialize(4, null);
        Frames(1);

        // After the manager starts and two frames pass, the first two sections are loaded and the
        // third is not. The outside part and the first section get a right portal, the second
        // section a left one.
        manager.Initialize();
        Frames(2);
        Assert.Equal(new[] { true, true, false }, grids.ConvertAll(g => g.gameObject.activeSelf));
        Assert.Equal(new[] { NeighbourPosition.Right }, Portals(before));
        Assert.Equal(new[] { NeighbourPosition.Right }, Portals(grids[0]));
        Assert.Equal(new[] { NeighbourPosition.Left }, Portals(grids[1]));

        // At x 120 the camera has not yet passed the second section at 150, so nothing changes.
        camera.transform.position = new Vector3(120, 0, 0);
        Frames(3);
        Assert.Equal(new[] { true, true, false }, grids.ConvertAll(g => g.gameObject.activeSelf));
        // Past 150, the first section is deactivated with its grid cleared, the third is loaded,
        // and the portals now join the second and third sections.
        camera.transform.position = new Vector3(160, 0, 0);
        Frames(3);
        Assert.Equal(new[] { false, true, true }, grids.ConvertAll(g => g.gameObject.activeSelf));
        Assert.Null(grids[0].grid);
        Assert.Equal(new[] { NeighbourPosition.Right }, Portals(grids[1]));
        Assert.Equal(new[] { NeighbourPosition.Left }, Portals(grids[2]));
    }

    [Fact]
    public void GridRollManagerMovesTheSectionBehindAheadOfTheTarget()
    {
        GameObject target = null;
        List<GridComponent> grids = null;
        EngineLoop.Build(() =>
        {
            target = new GameObject("Viking");
            var manager = new GameObject("World").AddComponent<GridRollManager>();
            manager.Target = target;
            grids = Sections(manager.transform, 0, 100, 200);
        });
        // With the target at the origin, the sections at 0 and 100 are active.
        Frames(2);
        Assert.Equal(new[] { true, true, false }, grids.ConvertAll(g => g.gameObject.activeSelf));

        // The target moves to 160 and then to 260, with frames run after each move.
        target.transform.position = new Vector3(160, 0, 0);
        Frames(2);
        target.transform.position = new Vector3(260, 0, 0);
        Frames(3);

        // The section that was behind, at 0, has moved to 300, one 100 step past the last section,
        // and is active again. The section at 100 is now inactive.
        Assert.Equal(new[] { true, false, true }, grids.ConvertAll(g => g.gameObject.activeSelf));
        Assert.Equal(new[] { 300f, 100f, 200f }, grids.ConvertAll(g => g.transform.position.x));
        Assert.Equal(new[] { NeighbourPosition.Right }, Portals(grids[2]));
        Assert.Contains(NeighbourPosition.Left, Portals(grids[0]));
    }
}
