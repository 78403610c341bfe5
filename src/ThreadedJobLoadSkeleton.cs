using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Spine;

/// <summary>
/// Parses skeleton data on a worker thread: JSON strings or binary streams in, one SkeletonData per
/// asset out, in the same order. StartAndWaitFor is a coroutine that ends when the thread is done.
/// </summary>
public class ThreadedJobLoadSkeleton
{
    public ThreadPriority ThreadPriority = ThreadPriority.Normal;
    public bool IsBackground;
    public List<Atlas[]> ArrData;
    public bool[] IsBinary;
    public string[] Strings;
    public MemoryStream[] MemoryStreams;
    public float[] Scales;
    public SkeletonData[] Output;

    private volatile bool _isDone;

    private void Run()
    {
        var output = new SkeletonData[IsBinary.Length];
        try
        {
            for (int i = 0; i < IsBinary.Length; i++)
            {
                if (IsBinary[i])
                {
                    output[i] = new SkeletonBinary(ArrData[i]) { Scale = Scales[i] }.ReadSkeletonData(MemoryStreams[i]);
                }
                else
                {
                    output[i] = new SkeletonJson(ArrData[i]) { Scale = Scales[i] }.ReadSkeletonData(new StringReader(Strings[i]));
                }
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
        Output = output;
        _isDone = true;
    }

    /// <summary>
    /// Starts the thread and waits, a frame at a time, until it is done; then calls onFinished.
    /// </summary>
    public IEnumerator StartAndWaitFor(System.Action onFinished)
    {
        _isDone = false;
        var thread = new Thread(Run);
        thread.Priority = ThreadPriority;
        thread.IsBackground = IsBackground;
        thread.Start();
        while (!_isDone)
        {
            yield return null;
        }
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
