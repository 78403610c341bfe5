// Stand-in for Apex Path: the attribute and grid types the game names, and grid components that report
// their grid built one frame after Initialize and keep the portals connected to their neighbours.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Apex.Common
{
    [Flags]
    public enum AttributeMask
    {
        None = 0,
    }

    public class AttributedComponent : MonoBehaviour
    {
        public AttributeMask attributes;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class AttributePropertyAttribute : Attribute
    {
        public AttributePropertyAttribute(string label, string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class EntityAttributesEnumAttribute : Attribute
    {
    }
}

namespace Apex.DataStructures
{
    public struct MatrixBounds
    {
    }
}

namespace Apex.PathFinding
{
    public interface IPathRequest
    {
    }

    public interface IPathNode
    {
    }

    public class PathResult
    {
    }

    public class Path
    {
    }
}

namespace Apex.Services
{
    public interface IMessageBus
    {
    }
}

namespace Apex.WorldGeometry
{
    public interface IGridCell
    {
    }

    public interface IGrid
    {
        Bounds bounds { get; }
    }

    public class GridPortal
    {
    }

    public class PortalCell
    {
    }

    public class CellMatrix
    {
    }

    public enum NeighbourPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>A portal joining a grid to its neighbour on one side.</summary>
    public class GridPortalComponent : MonoBehaviour
    {
        public NeighbourPosition side;
    }

    public class GridComponent : MonoBehaviour
    {
        private class Grid : IGrid
        {
            public Bounds bounds { get; set; }
        }

        public Vector3 size = new Vector3(100, 10, 100);

        public IGrid grid { get; private set; }

        /// <summary>Builds the grid over the next frame, then hands this component to the callback.</summary>
        public void Initialize(int maxMillisecondsUsedPerFrame, Action<GridComponent> callback)
        {
            GridManager.instance.Register(this);
            StartCoroutine(Build(callback));
        }

        private IEnumerator Build(Action<GridComponent> callback)
        {
            yield return null;
            grid = new Grid { bounds = new Bounds(transform.position, size) };
            callback?.Invoke(this);
        }

        public void Disable(int maxMillisecondsUsedPerFrame)
        {
            grid = null;
            GridManager.instance.Unregister(this);
        }

        /// <summary>Adds a portal on that side and hands back the portals this grid now has.</summary>
        public void Connect(NeighbourPosition position, List<GridPortalComponent> portals)
        {
            var portal = gameObject.AddComponent<GridPortalComponent>();
            portal.side = position;
            GetComponents(portals);
        }

        private void OnDestroy()
        {
            GridManager.instance.Unregister(this);
        }
    }

    public class GridManager
    {
        private readonly List<GridComponent> _grids = new List<GridComponent>();

        public static GridManager instance { get; } = new GridManager();

        internal void Register(GridComponent grid)
        {
            if (!_grids.Contains(grid))
            {
                _grids.Add(grid);
            }
        }

        internal void Unregister(GridComponent grid)
        {
            _grids.Remove(grid);
        }

        /// <summary>The built grid whose bounds hold the position (x and y), or null.</summary>
        public GridComponent GetGridComponent(Vector3 position)
        {
            _grids.RemoveAll(g => g == null);
            foreach (var g in _grids)
            {
                if (g.grid == null)
                {
                    continue;
                }
                var b = g.grid.bounds;
                if (position.x >= b.min.x && position.x <= b.max.x && position.y >= b.min.y && position.y <= b.max.y)
                {
                    return g;
                }
            }
            return null;
        }
    }
}
