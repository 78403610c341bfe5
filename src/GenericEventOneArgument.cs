/*
 * Single-argument multicast event built like the parameterless one: persistent and one-time
 * handler lists, with additions and removals queued during Invoke and applied when it returns. It
 * adds a subscriber count, a membership test and removal of every handler bound to a given object.
 */
using System;
using System.Collections.Generic;

public class GenericEvent<T>
{
    private bool _isInvoking = false;

    private List<Action<T>> _subscribers = new List<Action<T>>();
    private List<Action<T>> _oneTimeSubscribers = new List<Action<T>>();
    private List<Action<T>> _subscribersDelayedRemove = new List<Action<T>>();
    private List<Action<T>> _subscribersDelayedAdd = new List<Action<T>>();
    private List<Action<T>> _oneTimeSubscribersDelayedAdd = new List<Action<T>>();

    public GenericEvent()
    {
    }

    /// <summary>
    /// Counts only applied subscriptions: queued additions are not included and queued removals
    /// still count.
    /// </summary>
    public int SubscribersCount 
    {
        get 
        {
            return _subscribers.Count + _oneTimeSubscribers.Count;
        }
    }

    public void Add(Action<T> handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedAdd.Add(handler);
            return;
        }
        _subscribers.Add(handler);
    }

    /// <summary>
    /// Like SubscribersCount, this sees only applied subscriptions.
    /// </summary>
    public bool Contains(Action<T> handler)
    {
        return _subscribers.Contains(handler) || _oneTimeSubscribers.Contains(handler);
    }

    public void AddOneTime(Action<T> handler)
    {
        if (_isInvoking)
        {
            _oneTimeSubscribersDelayedAdd.Add(handler);
            return;
        }

        _oneTimeSubscribers.Add(handler);
    }

    public bool Remove(Action<T> handler)
    {
        if (_isInvoking)
        {
            _subscribersDelayedRemove.Add(handler);
            return _subscribers.Contains(handler) || _oneTimeSubscribers.Contains(handler);
        }
        // Removes only the first matching entry, taken from the persistent list when it is there
        // and otherwise from the one-time list.
        return _subscribers.Remove(handler) || _oneTimeSubscribers.Remove(handler);
    }

    /// <summary>
    /// During dispatch the removals are queued like Remove's and applied once it ends. It ignores
    /// queued changes.
    /// </summary>
    public int RemoveAllThatTarget(object target)
    {
        if (_isInvoking)
        {
            // A delegate's Target is the instance its method is bound to and null for static
            // methods, so passing null matches every static handler. The comparison is by
            // reference.
            var targeted = _subscribers.FindAll((handler) => { return handler.Target == target; });
            targeted.AddRange(_oneTimeSubscribers.FindAll((handler) => { return handler.Target == target; }));
            // Each matched entry, duplicates included, gets its own queued removal, and the number
            // of matched entries is returned.
            _subscribersDelayedRemove.AddRange(targeted);
            return targeted.Count;
        }
        // Sum of entries removed from both lists.
        return _subscribers.RemoveAll((handler) => { return handler.Target == target; }) + _oneTimeSubscribers.RemoveAll((handler) => { return handler.Target == target; });
    }

    public void Invoke(T arg)
    {
        _isInvoking = true;
        
        // If a handler throws, the one-time list is still cleared, but the queued additions and
        // removals stay pending.
        int count = _subscribers.Count;
        try
        {
            for (int i = 0; i < count; i++)
            {
                _subscribers[i](arg);
            }

            count = _oneTimeSubscribers.Count;
            for (int i = 0; i < count; i++)
            {
                _oneTimeSubscribers[i](arg);
            }
        }
        finally
        {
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

        // Removals run after additions, so a handler both added and removed in one dispatch ends
        // up unsubscribed, whatever order the calls came in.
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
        _subscribers.Clear();
        _oneTimeSubscribers.Clear();
        _subscribersDelayedRemove.Clear();
        _subscribersDelayedAdd.Clear();
        _oneTimeSubscribersDelayedAdd.Clear();
    }
}
