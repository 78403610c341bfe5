/*
 * Argument for MapPointEvents; OtherActor is null unless passed, and Value is never set here, so
 * it reads 0.
 */
using UnityEngine;

public class MapPointEventsArgs : IEventHubArgument<MapPointEvents>
{
    public MapPointEventsArgs(MapPointEvents e)
    {
        Event = e;
    }

    public MapPointEventsArgs(MapPointEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public MapPointEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
