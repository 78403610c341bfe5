/*
 * Argument for mission objective hub events, holding the event and, with the second constructor,
 * the other actor; Value is never assigned here and stays 0.
 */
using UnityEngine;

public class MissionObjectiveEventsArgs : IEventHubArgument<MissionObjectiveEvents>
{
    public MissionObjectiveEventsArgs(MissionObjectiveEvents e)
    {
        Event = e;
    }

    public MissionObjectiveEventsArgs(MissionObjectiveEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public MissionObjectiveEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
