/*
 * Declares a console log service with counts per level, two entry lists, a change event and a
 * method to clear it.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
    public delegate void ConsoleUpdatedEventHandler(IConsoleService console);

    public interface IConsoleService
    {
        int ErrorCount { get; }

        int WarningCount { get; }

        int InfoCount { get; }

        IList<ConsoleEntry> Entries { get; }

        IList<ConsoleEntry> AllEntries { get; }

        /// <summary>
        /// Each handler receives the service itself, so one handler can serve several consoles.
        /// </summary>
        event ConsoleUpdatedEventHandler Updated;

        void Clear();
    }
}
