/*
 * Pairs a comparer for MessageBrainEvents, which tests with == and hashes by numeric value, with a
 * reference-type argument holding the event and an optional other actor.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MessageBrainEventsComparer : IEqualityComparer<MessageBrainEvents>
{
    public bool Equals(MessageBrainEvents x, MessageBrainEvents y)
    {
        return x == y;
    }

    public int GetHashCode(MessageBrainEvents obj)
    {
        return (int)obj;
    }
}

public class MessageBrainEventsArgs : IEventHubArgument<MessageBrainEvents>
{
    public MessageBrainEventsArgs(MessageBrainEvents e)
    {
        Event = e;
    }

    public MessageBrainEventsArgs(MessageBrainEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public MessageBrainEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    /// <summary>
    /// No constructor assigns Value, so it stays 0 unless a subclass sets it.
    /// </summary>
    public float Value { get; protected set; }
}
