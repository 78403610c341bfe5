/*
 * Holds the version as a const, which assemblies that reference it copy in at compile time.
 */
using UnityEngine;

namespace SRDebugger
{
    public static class VersionInfo
    {
        public const string Version = "1.4.6";
    }
}
