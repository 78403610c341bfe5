/*
 * Declares a callback that receives a visibility flag.
 */
namespace SRDebugger
{
    public delegate void VisibilityChangedDelegate(bool isVisible);
}
