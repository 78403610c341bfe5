/*
 * Base for components that, on Start, set themselves as the Filter of a handler on the same
 * GameObject, so IsMatch gates that handler's events.
 */
using UnityEngine;

public abstract class EventFilters<T1, T2, T3> : MonoBehaviour
    where T1 : MonoBehaviour, IHaveEventHub<T1, T2, T3>
    where T2 : IEventHubArgument<T3>
{
    public abstract bool IsMatch(T1 sender, T2 args);

    public void Start()
    {
        var handler = GetComponent<IOnEventHandler<T1, T2, T3>>();
        if (handler != null)
            handler.Filter = this;
    }
}
