/*
 * Declares a factory whose single method returns an IPortalAction.
 */
namespace Apex.WorldGeometry
{
    public interface IPortalActionFactory
    {
        IPortalAction Create();
    }
}
