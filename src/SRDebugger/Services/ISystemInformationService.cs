/*
 * Declares lookup of system information by category, where each item has a title, a value and a
 * private flag, along with building a nested dictionary report.
 */
using System.Collections.Generic;

namespace SRDebugger.Services
{
    public interface ISystemInfo
    {
        string Title { get; }

        object Value { get; }

        bool IsPrivate { get; }
    }

    public interface ISystemInformationService
    {
        IEnumerable<string> GetCategories();

        IList<ISystemInfo> GetInfo(string category);

        Dictionary<string, Dictionary<string, object>> CreateReport(bool includePrivate = false);
    }
}
