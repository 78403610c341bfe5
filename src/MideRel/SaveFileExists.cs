/*
 * Enumerates three save file states; Exists is 0, so it is the default value.
 */
namespace MideRel
{
    public enum SaveFileExists
    {
        Exists,
        NotExists,
        Damaged
    }
}
