/*
 * Declares an options registry that exposes a collection of definitions and a Scan method taking
 * any object.
 */
using System.Collections.Generic;
using SRDebugger.Internal;

namespace SRDebugger.Services
{
    public interface IOptionsService
    {
        ICollection<OptionDefinition> Options { get; }

        void Scan(object obj);
    }
}
