/*
 * Event arguments and comparers for the clan icon and player map hubs; each comparer tests with ==
 * and hashes by the enum's numeric value, and each argument class compares by reference.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OtherActor stays null with the one-argument constructor; Value is never assigned here and reads
/// 0.
/// </summary>
public class ClanIconEventsArgs : IEventHubArgument<ClanIconEvents>
{
    public ClanIconEventsArgs(ClanIconEvents e)
    {
        Event = e;
    }

    public ClanIconEventsArgs(ClanIconEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public ClanIconEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}

/// <summary>
/// Lets ClanIconEvents key hashed collections using its numeric value as the hash.
/// </summary>
public struct ClanIconEventsComparer : IEqualityComparer<ClanIconEvents>
{
    public bool Equals(ClanIconEvents x, ClanIconEvents y)
    {
        return x == y;
    }

    public int GetHashCode(ClanIconEvents obj)
    {
        return (int)obj;
    }
}

public struct PlayerMapEventsComparer : IEqualityComparer<PlayerMapEvents>
{
    public bool Equals(PlayerMapEvents x, PlayerMapEvents y)
    {
        return x == y;
    }

    public int GetHashCode(PlayerMapEvents obj)
    {
        return (int)obj;
    }
}

/// <summary>
/// Same shape as ClanIconEventsArgs: OtherActor is optional and Value reads 0.
/// </summary>
public class PlayerMapEventsArgs : IEventHubArgument<PlayerMapEvents>
{
    public PlayerMapEventsArgs(PlayerMapEvents e)
    {
        Event = e;
    }

    public PlayerMapEventsArgs(PlayerMapEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public PlayerMapEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
