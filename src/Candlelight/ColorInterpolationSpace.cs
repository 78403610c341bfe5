using UnityEngine;

namespace Candlelight
{
    /// <summary>
    /// The color spaces in which colors can be interpolated versus time.
    /// </summary>
    public enum ColorInterpolationSpace
    {
        /// <summary>
        /// The RGB color space.
        /// </summary>
        RGB,

        /// <summary>
        /// The HSV color space.
        /// </summary>
        HSV
    }
}
