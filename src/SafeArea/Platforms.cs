/*
 * Enumerates two platform values; SMPTE is 0, so it is the default value.
 */
namespace SafeArea
{
    public enum Platforms { SMPTE, XboxOne }
}
