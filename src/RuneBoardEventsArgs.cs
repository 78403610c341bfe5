/*
 * Argument for rune board hub events holding the event and an optional other actor; Value is not
 * set by any constructor and reads 0.
 */
using UnityEngine;

public class RuneBoardEventsArgs : IEventHubArgument<RuneBoardEvents>
{
    public RuneBoardEventsArgs(RuneBoardEvents e)
    {
        Event = e;
    }

    public RuneBoardEventsArgs(RuneBoardEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public RuneBoardEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
