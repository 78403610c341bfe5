using System;
using UnityEngine;
using Apex.PathFinding.MoveCost;

namespace Apex.WorldGeometry
{
    /// <summary>
    /// A interface for performing actions over a Portal during movement.
    /// </summary>
    public interface IPortalAction
    {
        /// <summary>
        /// Executes the action over a specific portal during a movement from a cell to another.
        /// </summary>
        /// <param name="unit">The unit that is passing through the portal.</param>
        /// <param name="from">The portal.</param>
        /// <param name="to">The destination.</param>
        /// <param name="callWhenComplete">Called when the action has completed.</param>
        void Execute(Transform unit, PortalCell from, IPositioned to, Action callWhenComplete);

        /// <summary>
        /// Gets the action cost.
        /// </summary>
        /// <param name="from">The origin.</param>
        /// <param name="to">The destination.</param>
        /// <param name="costProvider">The cost provider.</param>
        int GetActionCost(IPositioned from, IPositioned to, IMoveCost costProvider);
    }
}
