// Stand-in for the Moments GIF recorder: it keeps its settings and state; Save reports a saved file
// without encoding any frames.
using System;
using UnityEngine;

namespace Moments
{
    public class Recorder : MonoBehaviour
    {
        private int _saves;

        public RecorderState State { get; private set; } = RecorderState.Paused;
        public Action<int, string> OnFileSaved;

        public void Setup(bool autoAspect, int width, int height, int fps, float bufferSize, int repeat, int quality)
        {
        }

        public void Record()
        {
            State = RecorderState.Recording;
        }

        public void Save()
        {
            State = RecorderState.Paused;
            OnFileSaved?.Invoke(++_saves, System.IO.Path.Combine(Application.persistentDataPath, "recording" + _saves + ".gif"));
        }
    }
}
