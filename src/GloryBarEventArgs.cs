/*
 * Argument for glory bar hub events; the one-argument constructor leaves OtherActor null, and no
 * constructor sets Value, which reads 0.
 */
using UnityEngine;

public class GloryBarEventArgs : IEventHubArgument<GloryBarEvents>
{
    public GloryBarEventArgs(GloryBarEvents e)
    {
        Event = e;
    }

    public GloryBarEventArgs(GloryBarEvents e, IActorBrain otherActor)
    {
        Event = e;
        OtherActor = otherActor;
    }

    public GloryBarEvents Event { get; protected set; }
    public IActorBrain OtherActor { get; protected set; }
    public float Value { get; protected set; }
}
