/*
 * Scene singleton mapping a type to one hub instance, so handlers can fetch a shared hub by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalEventHubResolver : MonoBehaviour
{
    private Dictionary<Type, MonoBehaviour> _dictionary = new Dictionary<Type, MonoBehaviour>();

    public static GlobalEventHubResolver I { get; protected set; }

    protected void Awake()
    {
        // A second instance logs an error and leaves the first as I; it stays in the scene but is
        // unreachable through I.
        if (I != null)
        {
            Debug.LogError("More than one instance of GlobalActorEventsHub in the scene");
            return;
        }
        I = this;
    }

    public void RegisterEventHub<T>(T hub) where T : MonoBehaviour
    {
        // Keyed by the compile-time T, not the hub's runtime type; registering the same T again
        // replaces the earlier hub.
        var type = typeof(T);
        if (_dictionary.ContainsKey(type))
        {
            _dictionary[type] = hub;
            return;
        }
        _dictionary.Add(type, hub);
    }

    public T GetEventHub<T>() where T : MonoBehaviour
    {
        MonoBehaviour hub = null;
        var type = typeof(T);
        // A missing type logs an error and returns null.
        if (!_dictionary.TryGetValue(type, out hub))
        {
            Debug.LogErrorFormat("GlobalEventHubResolver.GetEventHub there is no GlobalHub for {0}", type.Name);
        }
        return hub as T;
    }

    private void OnDestroy()
    {
        if (I == this)
        {
            I = null;
        }
    }
}
