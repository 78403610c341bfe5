/*
 * Parameterless multicast event with persistent and one-time handler lists; one-time handlers run
 * after all persistent ones. While Invoke is dispatching, Add, AddOneTime and Remove only queue
 * their change. After dispatch the queued persistent adds, then one-time adds, then removals are
 * applied. So a handler both added and removed during one dispatch ends up removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericEvent
{
    private bool _isInvoking = false;

    private List<Action> _subscribers = new List<Action>();
    private List<Action> _oneTimeSubscribers = new List<Action>();
    private List<Action> _subscribersDelayedRemove = new List<Action>();
    private List<Action> _subscribersDelayedAdd = new List<Action>();
    private List<Action> _oneTimeSubscribersDelayedAdd = new List<Action>();

    public GenericEvent()
    {
    }

    public void Add(Action handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedAdd.Add(handler);
            return;
        }

        _subscribers.Add(handler);
    }

    public void AddOneTime(Action handler)
    {
        if (_isInvoking)
        {
            _oneTimeSubscribersDelayedAdd.Add(handler);
            return;
        }

        _oneTimeSubscribers.Add(handler);
    }

    public bool Remove(Action handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedRemove.Add(handler);
            // Reports whether the handler is subscribed right now; the actual removal waits until
            // dispatch ends.
            return _subscribers.Contains(handler) || _oneTimeSubscribers.Contains(handler);
        }

        // Short-circuits: the one-time list is searched only when the persistent list lacks the
        // handler, and one call drops a single occurrence.
        return _subscribers.Remove(handler) || _oneTimeSubscribers.Remove(handler);
    }

    public void Invoke()
    {
        _isInvoking = true;
        
        int count = _subscribers.Count;
        try
        {
            for(int i = 0; i < count; i++)
            {
                _subscribers[i]();
            }

            count = _oneTimeSubscribers.Count;
            for (int i = 0; i < count; i++)
            {
                _oneTimeSubscribers[i]();
            }
        }
        finally
        {
            // One-time handlers are dropped once all of them have run, or once a handler has thrown.
            _oneTimeSubscribers.Clear();
            _isInvoking = false;
        }
        // Reached only when no handler threw; otherwise the queued changes stay pending until a
        // later Invoke completes.
        count = _subscribersDelayedAdd.Count;
        for (int i = 0; i < count; i++)
        {
            _subscribers.Add(_subscribersDelayedAdd[i]);
        }

        _subscribersDelayedAdd.Clear();

        count = _oneTimeSubscribersDelayedAdd.Count;
        for (int i = 0; i < count; i++)
        {
            _oneTimeSubscribers.Add(_oneTimeSubscribersDelayedAdd[i]);
        }

        _oneTimeSubscribersDelayedAdd.Clear();

        count = _subscribersDelayedRemove.Count;
        for (int i = 0; i < count; i++)
        {
            _subscribers.Remove(_subscribersDelayedRemove[i]);
            _oneTimeSubscribers.Remove(_subscribersDelayedRemove[i]);
        }

        _subscribersDelayedRemove.Clear();
    }

    /// <summary>
    /// Also discards queued changes, so a Clear during dispatch leaves no pending addition to be
    /// applied afterwards.
    /// </summary>
    public void Clear()
    {
        _subscribers.Clear();
        _oneTimeSubscribers.Clear();
        _subscribersDelayedRemove.Clear();
        _subscribersDelayedAdd.Clear();
        _oneTimeSubscribersDelayedAdd.Clear();
    }
}
