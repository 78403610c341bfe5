/*
 * Routes two-argument notifications by an event key. The base hub keeps one handler list and sends
 * every call to it whatever key is given. The dictionary hub keeps a catch-all list plus one
 * GenericEvent per key, created on first use. Dispatch with a key reaches the catch-all handlers
 * first and then that key's handlers. Dispatch without a key reads the key from the second
 * argument's Event.
 */
using System;
using System.Collections.Generic;

public class EventHub<T1, T2, TEvent> where T2 : IEventHubArgument<TEvent>
{
    /// <summary>
    /// Single list shared by every overload in the base hub.
    /// </summary>
    private GenericEvent<T1, T2> _all;

    public EventHub()
    {
        _all = new GenericEvent<T1, T2>();
    }

    public EventHub(IEqualityComparer<TEvent> comparer)
    {
        _all = new GenericEvent<T1, T2>();
    }

    public virtual void Add(Action<T1, T2> handler, TEvent e)
    {
        _all.Add(handler);
    }
    public virtual void Add(Action<T1, T2> handler)
    {
        _all.Add(handler);
    }

    public virtual void AddOneTime(Action<T1, T2> handler, TEvent e)
    {
        _all.AddOneTime(handler);
    }
    
    public virtual void AddOneTime(Action<T1, T2> handler)
    {
        _all.AddOneTime(handler);
    }

    public virtual bool Remove(Action<T1, T2> handler, TEvent e)
    {
        return _all.Remove(handler);
    }
    public virtual bool Remove(Action<T1, T2> handler)
    {
        return _all.Remove(handler);
    }

    public virtual void Invoke(T1 arg1, T2 arg2, TEvent e)
    {
        _all.Invoke(arg1, arg2);
    }
    
    public virtual void Invoke(T1 arg1, T2 arg2)
    {
        _all.Invoke(arg1, arg2);
    }

    public virtual void Clear()
    {
        _all.Clear();
    }
}

public class DictionaryEventHub<T1, T2, TEvent> : EventHub<T1, T2, TEvent> where T2 : IEventHubArgument<TEvent>
{
    private GenericEvent<T1, T2> _all;
    /// <summary>
    /// Per-key handler lists, whose keys use the comparer given to the constructor or else default
    /// equality.
    /// </summary>
    private Dictionary<TEvent, GenericEvent<T1, T2>> _hub;

    public DictionaryEventHub()
    {
        _hub = new Dictionary<TEvent, GenericEvent<T1, T2>>();
        _all = new GenericEvent<T1, T2>();
    }

    public DictionaryEventHub(IEqualityComparer<TEvent> comparer)
    {
        _hub = new Dictionary<TEvent, GenericEvent<T1, T2>>(comparer);
        _all = new GenericEvent<T1, T2>();

    }

    /// <summary>
    /// With create false, an unknown key returns null instead of adding an entry.
    /// </summary>
    private GenericEvent<T1, T2> GetGenericEvent(TEvent e, bool create = true)
    {
        GenericEvent<T1, T2> eventValue = null;
        if (!_hub.TryGetValue(e, out eventValue) && create)
        {
            eventValue = new GenericEvent<T1, T2>();
            _hub.Add(e, eventValue);
        }
        return eventValue;
    }

    public override void Add(Action<T1, T2> handler, TEvent e)
    {
        GenericEvent<T1, T2> eventValue = GetGenericEvent(e);
        eventValue.Add(handler);
    }
    public override void Add(Action<T1, T2> handler)
    {
        _all.Add(handler);
    }

    public override void AddOneTime(Action<T1, T2> handler, TEvent e)
    {
        GenericEvent<T1, T2> eventValue = GetGenericEvent(e);
        eventValue.AddOneTime(handler);
    }
    public override void AddOneTime(Action<T1, T2> handler)
    {
        _all.AddOneTime(handler);
    }

    public override bool Remove(Action<T1, T2> handler, TEvent e)
    {
        // Creates an empty entry for an unknown key. The handler is also taken out of the
        // catch-all list, but only the key's result is returned.
        GenericEvent<T1, T2> eventValue = GetGenericEvent(e);
        _all.Remove(handler);
        return eventValue.Remove(handler);
    }
    public override bool Remove(Action<T1, T2> handler)
    {
        // Takes the handler off every key, then reports only whether the catch-all list held it.
        foreach (var item in _hub)
        {
            item.Value.Remove(handler);
        }
        return _all.Remove(handler);
    }

    public override void Invoke(T1 arg1, T2 arg2, TEvent e)
    {
        // Looking up without create keeps dispatch of a key nobody subscribed to from growing the
        // dictionary.
        GenericEvent<T1, T2> eventValue = GetGenericEvent(e, false);
        _all.Invoke(arg1, arg2);
        if (eventValue != null)
        {
            eventValue.Invoke(arg1, arg2);
        }
    }
    public override void Invoke(T1 arg1, T2 arg2)
    {
        GenericEvent<T1, T2> eventValue = GetGenericEvent(arg2.Event, false);
        _all.Invoke(arg1, arg2);
        if (eventValue != null)
        {
            eventValue.Invoke(arg1, arg2);
        }
    }

    public override void Clear()
    {
        _all.Clear();
        // Each per-key event is emptied, and then the dictionary drops every key.
        foreach (var item in _hub)
        {
            item.Value.Clear();
        }
        _hub.Clear();
    }
}
