/*
 * Declares an obstacle that has a position, an exceptions attribute mask, a way to schedule
 * updates and an on/off toggle.
 */
using UnityEngine;
using Apex.Common;

namespace Apex.WorldGeometry
{
    public interface IDynamicObstacle : IPositioned
    {
        AttributeMask exceptionsMask { get; }

        void ActivateUpdates(float? interval, bool repeat);

        void Toggle(bool active);
    }
}
