/*
 * Enumerates two console docking edges; Top is 0, so it is the default value.
 */
namespace SRDebugger
{
    public enum ConsoleAlignment
    {
        Top,
        Bottom
    }
}
