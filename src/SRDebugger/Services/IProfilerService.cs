/*
 * Declares frame timing data: an average and a last frame time, plus a circular buffer of
 * per-frame timing breakdowns.
 */
using CircularBuffer;

namespace SRDebugger.Services
{
    public struct ProfilerFrame
    {
        public double FrameTime;
        public double OtherTime;
        public double RenderTime;
        public double UpdateTime;
    }

    public interface IProfilerService
    {
        float AverageFrameTime { get; }

        float LastFrameTime { get; }

        CircularBuffer<ProfilerFrame> FrameBuffer { get; }
    }
}
