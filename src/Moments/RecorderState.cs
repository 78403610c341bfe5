/*
 * Enumerates recorder states; Recording is 0, so it is the default, followed by Paused and
 * PreProcessing.
 */
namespace Moments
{
    public enum RecorderState
    {
        Recording,
        Paused,
        PreProcessing
    }
}
