/*
 * Declares a service contract whose only member is a loaded flag.
 */
namespace SRF.Service
{
    public interface IAsyncService
    {
        bool IsLoaded { get; }
    }
}
