/*
 * Declares a contract for types that expose one grid through a read-only property.
 */
namespace Apex.WorldGeometry
{
    public interface IGridSource
    {
        IGrid grid { get; }
    }
}
