/*
 * Defines an equality comparer for ActorEvents and a value-type hub argument that carries one
 * actor event, an optional other actor and a float. The argument struct compares field by field,
 * and its hash is built from the same three fields.
 */
using System.Collections.Generic;

/// <summary>
/// Compares with == and hashes by the enum's numeric value, so ActorEvents can key hashed
/// collections through this comparer.
/// </summary>
public struct ActorEventsComparer : IEqualityComparer<ActorEvents>
{
    public bool Equals(ActorEvents x, ActorEvents y)
    {
        return x == y;
    }

    public int GetHashCode(ActorEvents obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Constructors that omit OtherActor or Value set them to null and 0.
/// </summary>
public struct ActorEventsArgs : IEventHubArgument<ActorEvents>, System.IEquatable<ActorEventsArgs>
{
    public ActorEventsArgs(ActorEvents e)
    {
        Event = e;
        OtherActor = null;
        Value = 0;
    }

    public ActorEventsArgs(ActorEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
        Value = 0;
    }

    public ActorEventsArgs(ActorEvents e, IActorBrain otherActor, float value)
    {
        Event = e;
        OtherActor = otherActor;
        Value = value;
    }

    public ActorEvents Event { get; private set; }
    public IActorBrain OtherActor { get; private set; }
    public float Value { get; private set; }

	/// <summary>
	/// Setup reassigns Event and OtherActor but leaves Value as it was; because this is a struct,
	/// calling it on a copy does not change the original.
	/// </summary>
	public void Setup(ActorEvents e)
    {
        Event = e;
        OtherActor = null;
    }

    public void Setup(ActorEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public override bool Equals(object obj)
    {
        if (obj is ActorEventsArgs)
        {
            var comp = (ActorEventsArgs)obj;
            // OtherActor is compared as a reference and Value with float ==, so an instance whose
            // Value is NaN is never equal even to itself.
            return Event == comp.Event && OtherActor == comp.OtherActor && Value == comp.Value;
        }
        return false;
    }
    public override int GetHashCode()
    {
        // Feeds the same three fields that equality compares into fx.
        return new fx<ActorEvents, IActorBrain, float>(Event, OtherActor, Value).GetHashCode();
    }

    #region IEquatable<ActorEventsArgs> Members

    public bool Equals(ActorEventsArgs other)
    {
        return Event == other.Event && OtherActor == other.OtherActor && Value == other.Value;
    }

    public static bool operator ==(ActorEventsArgs c1, ActorEventsArgs c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator !=(ActorEventsArgs c1, ActorEventsArgs c2)
    {
        return !c1.Equals(c2);
    }

    #endregion
}
