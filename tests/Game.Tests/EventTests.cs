/*
 * Tests the dispatch order and bookkeeping of the event types: EventHub, DictionaryEventHub and
 * the GenericEvent variants, plus two flag relations of ActorSearchConditions. Arg wraps an
 * ActorEvents value so the hubs can be invoked with it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
    private static EventHubArgument<ActorEvents> Arg(ActorEvents e) => new EventHubArgument<ActorEvents>(e);

    [Fact]
    public void AnActorSearchForTheDeadMatchesNoLiveBerserkerAndTheDeadAreNoBerserkers()
    {
        // HasFlag is true only when every bit of its argument is set, so the checks below show the
        // berserker flags and IsDead share no containment in either direction.
        var berserker = ActorSearchConditions.IsBerserker | ActorSearchConditions.IsPossessedOrBerserkerAndHasRoomForFlanker;

        Assert.False(berserker.HasFlag(ActorSearchConditions.IsDead));
        Assert.False(ActorSearchConditions.IsDead.HasFlag(ActorSearchConditions.IsBerserker));
    }

    [Fact]
    public void EventHubInvokeReachesEveryHandlerAddedToIt()
    {
        var hub = new EventHub<string, EventHubArgument<ActorEvents>, ActorEvents>();
        var seen = new List<string>();
        hub.Add((s, a) => seen.Add("first " + a.Event));
        // This handler is keyed to Died, yet it runs on a GotHit invoke, because EventHub calls
        // every handler whatever key it was added with.
        hub.Add((s, a) => seen.Add("second " + a.Event), ActorEvents.Died);

        hub.Invoke("actor", Arg(ActorEvents.GotHit), ActorEvents.GotHit);

        Assert.Equal(new[] { "first GotHit", "second GotHit" }, seen);
    }

    [Fact]
    public void DictionaryEventHubRunsAllEventHandlersThenTheKeyedOnes()
    {
        var hub = new DictionaryEventHub<string, EventHubArgument<ActorEvents>, ActorEvents>();
        var seen = new List<string>();
        hub.Add((s, a) => seen.Add("died"), ActorEvents.Died);
        hub.Add((s, a) => seen.Add("all"));
        hub.Add((s, a) => seen.Add("hit"), ActorEvents.GotHit);

        // The handler added without a key runs first even though it was added after the Died
        // handler; the GotHit handler is skipped.
        hub.Invoke("actor", Arg(ActorEvents.Died));

        Assert.Equal(new[] { "all", "died" }, seen);
    }

    [Fact]
    public void GenericEventRunsHandlersInOrderAndOneTimeHandlersOnce()
    {
        var e = new GenericEvent();
        var seen = new List<string>();
        // The one-time handler is added first but runs after the regular handlers, and only on the
        // first Invoke.
        e.AddOneTime(() => seen.Add("once"));
        e.Add(() => seen.Add("a"));
        e.Add(() => seen.Add("b"));

        e.Invoke();
        e.Invoke();

        Assert.Equal(new[] { "a", "b", "once", "a", "b" }, seen);
    }

    [Fact]
    public void ChangesDuringADispatchApplyAfterIt()
    {
        var e = new GenericEvent();
        var seen = new List<string>();
        System.Action late = () => seen.Add("late");
        System.Action removed = () => seen.Add("removed");
        // During the first dispatch this handler adds late and removes removed; removed still runs
        // that time, and late only runs from the second Invoke.
        e.Add(() =>
        {
            seen.Add("first");
            e.Add(late);
            e.Remove(removed);
        });
        e.Add(removed);

        e.Invoke();
        e.Invoke();

        Assert.Equal(new[] { "first", "removed", "first", "late" }, seen);
    }

    [Fact]
    public void RemovingAllOfATargetDuringADispatchAppliesAfterIt()
    {
        var e = new GenericEvent<int>();
        var seen = new List<int>();
        System.Action<int> stop = null;
        stop = n =>
        {
            seen.Add(n);
            // Both handlers close over locals of this method and share one Target object, so this
            // call removes 2; the second handler still runs in the current dispatch.
            Assert.Equal(2, e.RemoveAllThatTarget(stop.Target));
        };
        e.Add(stop);
        e.Add(n => seen.Add(-n));

        e.Invoke(1);
        e.Invoke(2);

        // The second Invoke reaches no handler, and the subscriber count ends at 0.
        Assert.Equal(new[] { 1, -1 }, seen);
        Assert.Equal(0, e.SubscribersCount);
    }

    [Fact]
    public void GenericEventWithArgumentsPassesThemOn()
    {
        var e = new GenericEvent<int, string>();
        var seen = new List<string>();
        e.Add((n, s) => seen.Add(s + n));
        // The one-time handler with arguments runs after the regular one, on the first Invoke
        // only.
        e.AddOneTime((n, s) => seen.Add("once" + n));

        e.Invoke(1, "x");
        e.Invoke(2, "y");

        Assert.Equal(new[] { "x1", "once1", "y2" }, seen);
    }
}
