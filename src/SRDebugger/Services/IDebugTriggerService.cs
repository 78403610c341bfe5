/*
 * Declares a trigger that can be enabled or disabled and placed at one of the pin corners.
 */
namespace SRDebugger.Services
{
    public interface IDebugTriggerService
    {
        bool IsEnabled { get; set; }

        PinAlignment Position { get; set; }
    }
}
