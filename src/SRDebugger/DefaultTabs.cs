/*
 * Enumerates five built-in debug panel tabs; SystemInformation is 0, so it is the default value.
 */
namespace SRDebugger
{
    public enum DefaultTabs
    {
        SystemInformation,
        Options,
        Console,
        Profiler,
        BugReporter,
    }
}
