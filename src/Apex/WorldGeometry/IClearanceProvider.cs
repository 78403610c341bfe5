using System.Collections;
using UnityEngine;
using Apex.DataStructures;

namespace Apex.WorldGeometry
{
    /// <summary>
    /// Provides clearance validation behaviours for the soft collision avoidance capabilities.
    /// </summary>
    public interface IClearanceProvider
    {
        /// <summary>
        /// Validates the clearance needs of all cells.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        IEnumerator SetClearance(CellMatrix matrix);
        /// <summary>
        /// Resets the clearance requirements of all cells.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        IEnumerator Reset(CellMatrix matrix);
    }
}
