/*
 * Groups the camera option enums for easing, follow axes, movement planes, trigger rails, trigger
 * shapes and update timing.
 */
using UnityEngine;
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum EaseType
    {
        EaseInOut,
        EaseOut,
        EaseIn,
        Linear
    }

    public enum FollowMode
    {
        BothAxis,
        HorizontalAxis,
        VerticalAxis
    }

    public enum MovementAxis
    {
        XY,
        XZ,
        YZ
    }

    public enum TriggerRailsMode
    {
        Disable,
        Enable
    }

    public enum TriggerShape
    {
        CIRCLE,
        RECTANGLE
    }

    /// <summary>
    /// LateUpdate is 0, so a field left unset selects it.
    /// </summary>
    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        ManualUpdate
    }
}
