/*
 * Declares a view contract that accepts any object as its data context.
 */
namespace SRF.UI.Layout
{
    public interface IVirtualView
    {
        void SetDataContext(object data);
    }
}
