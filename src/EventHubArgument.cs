/// <summary>
/// Reference-type hub argument carrying an event value, the other actor and a float; constructors
/// that omit OtherActor or Value leave them null and 0, and equality is by reference.
/// </summary>
public class EventHubArgument<T> : IEventHubArgument<T>
{
    public EventHubArgument(T e)
    {
        Event = e;
    }

    public EventHubArgument(T e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public EventHubArgument(T e, IActorBrain otherActor, float value)
    {
        Event = e;
        OtherActor = otherActor;
        Value = value;
    }

    public T Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
