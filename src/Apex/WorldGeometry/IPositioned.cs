using UnityEngine;

namespace Apex.WorldGeometry
{
    /// <summary>
    /// An interface for objects with position values over the world space.
    /// </summary>
    public interface IPositioned
    {
        /// <summary>
        /// Getter only; IDynamicObstacle extends this and IPortalAction takes it as a destination.
        /// </summary>
        Vector3 position { get; }
    }
}
