/*
 * Argument for RewiredButtonEvents hub events; the second constructor adds the other actor, and
 * Value is never assigned here so it stays 0.
 */
using UnityEngine;

public class RewiredButtonEventsArgs : IEventHubArgument<RewiredButtonEvents>
{
    public RewiredButtonEventsArgs(RewiredButtonEvents e)
    {
        Event = e;
    }

    public RewiredButtonEventsArgs(RewiredButtonEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public RewiredButtonEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
