// Stand-in for UnityEngine.AsyncOperation: a scene load that completes at the end of a frame.
using System.Collections;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal IEnumerator Wait()
        {
            while (!isDone)
            {
                yield return null;
            }
        }
    }
}
