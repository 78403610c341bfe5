/*
 * Declares a generic contract that exposes a read-only identifier of type T.
 */
namespace Candlelight
{
    public interface IIdentifiable<T>
    {
        T Identifier
        {
            get;
        }
    }
}
