/*
 * Enumerates mouse button states; None is 0, so it is the default value.
 */
namespace Candlelight
{
    public enum MouseState
    {
        None,
        LeftButtonDown,
        LeftButtonHeld,
        RightButtonDown,
        RightButtonHeld
    }
}
