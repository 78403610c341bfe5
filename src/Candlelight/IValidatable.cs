/*
 * Declares validation through a status property and a method that returns a status along with a
 * message.
 */
namespace Candlelight
{
    public interface IValidatable
    {
        ValidationStatus ValidationStatus
        {
            get;
        }
        ValidationStatus GetValidationStatus(out string message);
    }
}
