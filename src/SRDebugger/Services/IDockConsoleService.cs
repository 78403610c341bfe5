/*
 * Declares settable visibility, expansion and edge alignment for a docked console.
 */
namespace SRDebugger.Services
{
    public interface IDockConsoleService
    {
        bool IsVisible { get; set; }

        bool IsExpanded { get; set; }

        ConsoleAlignment Alignment { get; set; }
    }
}
