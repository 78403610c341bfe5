/*
 * Base component that finds an actor's event hub, registers a callback for one configured event,
 * and passes matching events, after an optional filter and delay, to the subclass's OnEvent.
 * Subscription happens in Awake, OnEnable or Start depending on two flags, and each Subscribe
 * first drops its earlier registration so repeated calls do not stack. OnDestroy unregisters and
 * forgets the actor.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Fenlemex;

public abstract class OnEventHandler<T1, T2, T3> : MonoBehaviour, IOnEventHandler<T1, T2, T3>
    where T1 : MonoBehaviour, IHaveEventHub<T1, T2, T3>
    where T2 : IEventHubArgument<T3>
{

    public NestedPrefab NestedPrefab;
    [SerializeField]
    protected T1 _actor;
    public bool SubsribeOnAwake;
    public bool SubscribeOnEnable;
    public bool ListenToAllActors;
    public T3 Event;
    public FloatOptionalRange Delay;

    private Action<T1, T2> _filter;

    public EventFilters<T1, T2, T3> Filter { get; set; }

    protected virtual void Awake()
    {
        if (SubsribeOnAwake)
            Subscribe();
    }

    protected virtual void OnEnable()
    {
        if (SubscribeOnEnable)
            Subscribe();
    }

    private void Subscribe()
    {
        // Removing the old registration first keeps at most one callback per handler, for example
        // when both OnEnable and Start subscribe.
        if (_filter != null)
        {
            _actor.EventHub.Remove(_filter, Event);
            _filter = null;
        }

        // The actor is chosen in this order: the serialized _actor, the global hub for T1, the
        // nested prefab's instance, then the nearest T1 among the parents; once found it is kept
        // for later subscriptions.
        if (_actor == null)
        {
            if (ListenToAllActors)
            {
                _actor = GlobalEventHubResolver.I.GetEventHub<T1>();
            }
            else if (NestedPrefab != null)
            {
                // A nested prefab without an instance logs and leaves the handler unsubscribed.
                if (NestedPrefab.Instance == null)
                {
                    var hierarchy = NestedPrefab.transform.GetHierarchyForDebug();
                    Debug.LogErrorFormat("OnNestedEventHandler.Subscribe the Instance of NestedPrefab is null. Event: {0}, Handler Type: {1}, Handler: {2}", Event.ToString(), this.ToString(), hierarchy);
                    return;
                }
                _actor = NestedPrefab.Instance.GetComponent<T1>();
            }
            else
            {
                _actor = GetComponentInParent<T1>();
            }
        }
        if (_actor == null)
        {
            var hierarchy = transform.GetHierarchyForDebug();
            Debug.LogErrorFormat("OnEventHandler.Subscribe has a null actor. Handler: {0}, Event: {1}, Handler Type: {2}", hierarchy, Event.ToString(), this.ToString());
            return;
        }
        _filter = OnEventFilter;
        _actor.EventHub.Add(_filter, Event);
    }

    protected virtual void Start()
    {
        // Handlers that subscribed in Awake skip this; otherwise Start subscribes even if OnEnable
        // already did.
        if (SubsribeOnAwake)
            return;
        Subscribe();
    }

    protected void OnEventFilter(T1 actor, T2 args)
    {
        if (EventsEqual(Event, args.Event))
        {
            if (Filter != null && !Filter.IsMatch(actor, args))
            {
                return;
            }
            // Whether to wait is decided by Delay's FloatType; the wait length itself comes from
            // the float conversion.
            if (Delay.IsDelay())
            {
                StartCoroutine(DelayedOnEvent(actor, args));
            }
            else
            {
                OnEvent(actor, args);
            }
        }
    }

    private IEnumerator DelayedOnEvent(T1 actor, T2 args)
    {
        // Uses scaled time, and the delay is sampled once when the coroutine starts.
        yield return new WaitForSeconds(Delay);
        OnEvent(actor, args);
    }

    [ContextMenu("Test Event")]
    public void TestEvent()
    {
        OnEvent(null, default(T2));
    }

    /// <summary>
    /// Uses Equals by default; subclasses may override it.
    /// </summary>
    protected virtual bool EventsEqual(T3 a, T3 b)
    {
        return a.Equals(b);
    }

    protected abstract void OnEvent(T1 actor, T2 eargs);

    public virtual void OnDestroy()
    {
        if (_actor != null && _actor.EventHub != null)
        {
            _actor.EventHub.Remove(OnEventFilter);
        }
        _actor = null;
    }
}
