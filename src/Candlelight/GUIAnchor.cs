using UnityEngine;

namespace Candlelight
{
    /// <summary>
    /// Which corner of the screen GUI elements should be anchored to when being drawn.
    /// </summary>
    public enum GUIAnchor
    {
        /// <summary>
        /// The order mixes lower and top corners; rely on names, not numeric order.
        /// </summary>
        LowerLeft,
        LowerRight,
        TopLeft,
        TopRight
    }
}
