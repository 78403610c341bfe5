/*
 * Enumerates validation levels in the order None, Okay, Info, Warning, Error, with None as the
 * zero default.
 */
namespace Candlelight
{
    public enum ValidationStatus
    {
        None,
        Okay,
        Info,
        Warning,
        Error
    }
}
