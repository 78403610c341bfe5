/*
 * Equality comparer and value-type hub argument for ProjectileEvents: the comparer tests with ==
 * and hashes by numeric value, and the argument struct compares by event, other actor and value.
 */
using System.Collections.Generic;

public struct ProjectileEventsEventsComparer : IEqualityComparer<ProjectileEvents>
{
    public bool Equals(ProjectileEvents x, ProjectileEvents y)
    {
        return x == y;
    }

    public int GetHashCode(ProjectileEvents obj)
    {
        return (int)obj;
    }
}

public struct ProjectileEventsArgs : IEventHubArgument<ProjectileEvents>, System.IEquatable<ProjectileEventsArgs>
{
    /// <summary>
    /// Constructors without otherActor or value fill them with null and 0.
    /// </summary>
    public ProjectileEventsArgs(ProjectileEvents e)
    {
        Event = e;
        OtherActor = null;
        Value = 0;
    }

    public ProjectileEventsArgs(ProjectileEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
        Value = 0;
    }

    public ProjectileEventsArgs(ProjectileEvents e, IActorBrain otherActor, float value)
    {
        Event = e;
        OtherActor = otherActor;
        Value = value;
    }

    public ProjectileEvents Event { get; private set; }
    public IActorBrain OtherActor { get; private set; }
    public float Value { get; private set; }

	/// <summary>
	/// Reassigns Event and OtherActor, leaving Value unchanged; as a struct method it only updates
	/// the instance it is called on, not copies already handed out.
	/// </summary>
	public void Setup(ProjectileEvents e)
    {
        Event = e;
        OtherActor = null;
    }

    public void Setup(ProjectileEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public override bool Equals(object obj)
    {
        if (obj is ProjectileEventsArgs)
        {
            var comp = (ProjectileEventsArgs)obj;
            // OtherActor matches only on the same reference, and float == on Value means a NaN
            // Value makes an instance unequal to itself.
            return Event == comp.Event && OtherActor == comp.OtherActor && Value == comp.Value;
        }
        return false;
    }
    public override int GetHashCode()
    {
        // Feeds the three compared fields into fx for the hash.
        return new fx<ProjectileEvents, IActorBrain, float>(Event, OtherActor, Value).GetHashCode();
    }

    #region IEquatable<ProjectileEventsArgs> Members

    public bool Equals(ProjectileEventsArgs other)
    {
        return Event == other.Event && OtherActor == other.OtherActor && Value == other.Value;
    }

    public static bool operator ==(ProjectileEventsArgs c1, ProjectileEventsArgs c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator !=(ProjectileEventsArgs c1, ProjectileEventsArgs c2)
    {
        return !c1.Equals(c2);
    }

    #endregion
}
