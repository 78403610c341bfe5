/*
 * Declares pinning of option definitions at an optional order, with unpinning, membership checks
 * and a profiler pin flag.
 */
using SRDebugger.Internal;

namespace SRDebugger.Services
{
    public interface IPinnedUIService
    {
        bool IsProfilerPinned { get; set; }

        void Pin(OptionDefinition option, int order = -1);

        void Unpin(OptionDefinition option);

        bool HasPinned(OptionDefinition option);
    }
}
