using System.Collections;
using Apex.DataStructures;

namespace Apex.WorldGeometry
{
    /// <summary>
    /// An interface for providing the Height configuration for a graph.
    /// </summary>
    public interface IHeightSettingsProvider
    {
        /// <summary>
        /// Callers must run the returned enumerator to its end; nothing is guaranteed applied
        /// before that.
        /// </summary>
        IEnumerator AssignHeightSettings(CellMatrix matrix, MatrixBounds bounds);
    }
}
