/*
 * Two-argument multicast event used as the list type behind EventHub. Persistent handlers run
 * first, then one-time handlers, which are dropped after each dispatch. During Invoke, Add,
 * AddOneTime and Remove are deferred into queues. The queues are flushed, additions before
 * removals, once every handler has returned without throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericEvent<T1, T2>
{
    private bool _isInvoking = false;
    private List<Action<T1, T2>> _subscribers = new List<Action<T1, T2>>();
    private List<Action<T1, T2>> _oneTimeSubscribers = new List<Action<T1, T2>>();
    private List<Action<T1, T2>> _subscribersDelayedRemove = new List<Action<T1, T2>>();
    private List<Action<T1, T2>> _subscribersDelayedAdd = new List<Action<T1, T2>>();
    private List<Action<T1, T2>> _oneTimeSubscribersDelayedAdd = new List<Action<T1, T2>>();

    public GenericEvent()
    {
    }

    public void Add(Action<T1, T2> handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedAdd.Add(handler);
            return;
        }
        _subscribers.Add(handler);
    }

    public void AddOneTime(Action<T1, T2> handler)
    {
        if (_isInvoking)
        {
            _oneTimeSubscribersDelayedAdd.Add(handler);
            return;
        }
        _oneTimeSubscribers.Add(handler);
    }

    public bool Remove(Action<T1, T2> handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedRemove.Add(handler);
            // The result reflects the lists as they stand now, so removing a handler that is only
            // queued for addition reports false, yet the removal still takes effect.
            return _subscribers.Contains(handler) || _oneTimeSubscribers.Contains(handler);
        }
        return _subscribers.Remove(handler) || _oneTimeSubscribers.Remove(handler);
    }

    public void Invoke(T1 arg1, T2 arg2)
    {
        _isInvoking = true;
        
        // The persistent list cannot change during the loop because changes are queued, so this
        // count stays valid.
        int count = _subscribers.Count;
        try
        {
            for (int i = 0; i < count; i++)
            {
                _subscribers[i](arg1, arg2);
            }

            count = _oneTimeSubscribers.Count;
            for (int i = 0; i < count; i++)
            {
                _oneTimeSubscribers[i](arg1, arg2);
            }
        }
        finally
        {
            // One-time handlers added during dispatch are still queued, so they survive this clear
            // and run on the next Invoke.
            _oneTimeSubscribers.Clear();
            _isInvoking = false;
        }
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

    public void Clear()
    {
        // Empties the queues as well as both lists.
        _subscribers.Clear();
        _oneTimeSubscribers.Clear();
        _subscribersDelayedRemove.Clear();
        _subscribersDelayedAdd.Clear();
        _oneTimeSubscribersDelayedAdd.Clear();
    }
}
