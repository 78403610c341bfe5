/*
 * Runs a subclass's Act when invoked, either at once or after a per-frame countdown whose length
 * comes from NewDelay, with an optional one-shot guard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventActionArgs
{
    public GameObject Object;
    public IActorBrain Actor;
    public IActorBrain Target;

    public EventActionArgs()
    {
    }

    public EventActionArgs(GameObject o, IActorBrain a)
    {
        Object = o;
        Actor = a;
    }
}

public abstract class EventAction : MonoBehaviour, ISerializationCallbackReceiver
{
    [HideInInspector]
    [SerializeField]
    protected float Delay = -1;
    public bool OneTime;
    public FloatOptionalRange NewDelay;
    public bool DelayUseUnscaledTime;
    private bool _called;

    public virtual void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Any non-NaN value in the older serialized Delay field, including its default of -1, is
    /// copied into NewDelay as a plain value; setting Delay to NaN afterwards stops later
    /// deserializations from overwriting NewDelay.
    /// </summary>
    public virtual void OnAfterDeserialize()
    {
        if (!float.IsNaN(Delay))
        {
            NewDelay = Delay;
        }
        Delay = float.NaN;
    }

    protected virtual void Start()
    {
    }

    protected abstract void Act(EventActionArgs args = null);

    public void Invoke(EventActionArgs args = null)
    {
        if (OneTime && _called)
            return;

        // Set before any delay starts, so with OneTime a second call made during the countdown is
        // ignored.
        _called = true;

        // The conversion samples a range or curve once per call; zero or negative runs Act right
        // away.
        float delay = NewDelay;
        if (delay > 0)
        {
            StartCoroutine(DelayedInvoke(args, delay));
        }
        else
        {
            Act(args);
        }
    }

    private IEnumerator DelayedInvoke(EventActionArgs args, float delay)
    {
        var t = delay;
        // Counts frame deltas down past zero, so Act waits at least one frame; 0.05 with
        // 0.02-second frames goes 0.03, 0.01, -0.01 before Act runs.
        while (t > 0)
        {
            t -= (DelayUseUnscaledTime) ? Time.unscaledDeltaTime : Time.deltaTime;
            yield return null;
        }
        Act(args);
    }

    public void ForceInvoke()
    {
        Invoke(null);
    }
}
