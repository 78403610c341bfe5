using System.Collections;
using Moments;
using UnityEngine;

public class RecorderAdder : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs.
    /// </summary>
    public static RecorderAdder I
    {
        get;
        protected set;
    }

    /// <summary>
    /// True only while an instance with recording enabled is alive.
    /// </summary>
    public static bool Exist;

    private void Start()
    {
        I = this;

        if (GameGlobals.Cheats.recording)
        {
            Exist = true;
            var recorder = _recorder = GetComponent<Recorder>();

            //Add Recorder component if you don't already have one 
            if (recorder == null)
            {
                recorder = _recorder = gameObject.AddComponent<Recorder>();
            }

            //Set recording properties
            recorder.Setup(autoAspect, width, height, fps, bufferSize, repeat, quality);
            recorder.OnFileSaved = OnFileSaved;

            //Start recording
            recorder.Record();
            _saving = false;
        }
    }

    public int repeat = 0;

    public int width = 600;
    public int height = 338;
    public int fps = 24;
    public float bufferSize = 4f;

    public int quality = 1;

    public bool autoAspect = true;
    public float SavingDelay = 1f;
    private void OnDestroy()
    {
        I = null;
        Exist = false;
    }

    private Recorder _recorder;

    private void OnFileSaved(int id, string filepath)
    {

        _saving = false;
        if (GameGlobals.Cheats.recording)
        {
            _recorder.Record();
        }
    }

    private bool _saving;

    public void Save()
    {
        if (!GameGlobals.Cheats.recording)
        {
            return;
        }
        // Calls made while a save is pending are ignored until OnFileSaved clears the flag.
        if (_saving)
        {
            return;
        }

        _saving = true;
        StartCoroutine(DelayedSave());
    }

    private IEnumerator DelayedSave()
    {
        yield return new WaitForSeconds(SavingDelay);
        // Ending here leaves _saving true, so later Save calls return early until OnFileSaved
        // runs.
        if (_recorder.State == RecorderState.PreProcessing)
        {
            yield break;
        }
        _recorder.Save();
    }
}
