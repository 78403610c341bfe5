/*
 * Declares a service that exposes one Unity Camera through a read-only property.
 */
using UnityEngine;

namespace SRDebugger.Services
{
    public interface IDebugCameraService
    {
        Camera Camera { get; }
    }
}
