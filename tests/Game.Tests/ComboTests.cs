/*
 * Tests for ComboManager over ComboData. The helpers build a skeleton from inline JSON whose
 * animation durations become step durations, turn each step into a ComboStepData whose nested
 * effect objects are all filled in, and wrap steps into ComboDefinitions. Manager builds a
 * ComboData asset from the combos and calls Init with the skeleton. Run advances the manager by
 * fixed Dt steps without any animation track. Fighter stands in for the condition and stamina
 * gates so each gate can be switched off. The remaining tests cover cooldowns, AI attack picks,
 * ComboData upkeep and timed effect counters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Combos as a fighter holds them: a ComboManager over a ComboData asset, its steps read from the
/// fighter's skeleton (animation durations from the skeleton's JSON).
/// </summary>
public class ComboTests : GameTest
{
    private const float Dt = Time.Step;
    /// <summary>
    /// Durations: a1 0.5 s, a2 0.6 s, a3 0.7 s, b1 and b2 0.4 s; the tests below expect these
    /// values back, such as 0.5 for a1's movement.
    /// </summary>
    private const string SkeletonJson = "{\"skeleton\":{\"name\":\"viking\"},\"slots\":[{\"name\":\"hair\"},{\"name\":\"beard\"},{\"name\":\"body\"}]," +
        "\"skins\":{\"default\":{},\"red\":{},\"blue\":{}},\"animations\":{\"a1\":{\"duration\":0.5},\"a2\":{\"duration\":0.6},\"a3\":{\"duration\":0.7},\"b1\":{\"duration\":0.4},\"b2\":{\"duration\":0.4}}}";

    public static SkeletonDataAsset SkeletonData()
    {
        var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        asset.skeletonJSON = new TextAsset(SkeletonJson);
        return asset;
    }

    public static T Skeleton<T>(string name, GameObject go = null) where T : SkeletonAnimation
    {
        // The skeleton component goes onto the given object, or onto a new one carrying the given
        // name when none is given.
        var skeleton = (go ?? new GameObject(name)).AddComponent<T>();
        skeleton.skeletonDataAsset = SkeletonData();
        return skeleton;
    }

    private static SkeletonAnimation Viking()
    {
        SkeletonAnimation skeleton = null;
        EngineLoop.Build(() => skeleton = Skeleton<SkeletonAnimation>("Viking"));
        return skeleton;
    }

    /// <summary>
    /// A step built with the default −1 bounds is fed straight after the previous one in these
    /// tests, with no Update in between.
    /// </summary>
    private static ComboStepData Step(string animation, ActionButton button, float min = -1, float max = -1)
    {
        return new ComboStepData
        {
            Animation = animation, ActionButton = button, TimeRange = new TimeRange { Min = min, Max = max },
            ProjectilePrefabs = new List<ProjectileDefinition>(), StopMovement = new StopMovement(),
            SlowDownMovement = new CurveTimedEffect(), ComboMovement = new ComboMovement(), AdditionalEffects = new AdditionalEffects()
        };
    }

    private static ComboDefinition Def(string name, params ComboStepData[] steps)
    {
        return new ComboDefinition { Name = name, Steps = new List<ComboStepData>(steps) };
    }

    private static ComboManager Manager(SkeletonAnimation skeleton, params ComboDefinition[] combos)
    {
        var data = ScriptableObject.CreateInstance<ComboData>();
        foreach (var c in combos)
        {
            data.Add(c);
        }
        var manager = new ComboManager { ComboData = data };
        manager.Init(skeleton);
        return manager;
    }

    private static void Run(ComboManager manager, float seconds, Spine.TrackEntry track = null)
    {
        // The 0.001 margin keeps float drift in t from adding an extra update when seconds is a
        // whole multiple of Dt.
        for (float t = 0; t < seconds - 0.001f; t += Dt)
        {
            manager.Update(Dt, 0, track);
        }
    }

    private class Fighter : IConditionManager, IStaminaManager
    {
        public bool Conditions = true, Ulti, Stamina = true;
        public ComboCondition Refused;
        public int Spent;
        /// <summary>
        /// A condition passes unless all are switched off or it is the one condition set as
        /// Refused.
        /// </summary>
        public bool CheckComboConditions(ComboCondition conditions) => Conditions && conditions != Refused;
        public bool IsAbleToUlti() => Ulti;
        public bool CanUseStamina() => Stamina;
        /// <summary>
        /// Spent counts each stamina use, so tests can check that refused presses cost nothing.
        /// </summary>
        public void UseStamina() => Spent++;
    }

    [Fact]
    public void PressesInTheWindowWalkTheComboAndTheOpeningWindowIsAnnounced()
    {
        var skeleton = Viking();
        // a1 lasts 0.5 s, and the next press is allowed from 0.2 s to 0.45 s into it.
        var slash = Step("a1", ActionButton.X, 0.2f, 0.45f);
        slash.ProjectilePrefabs.Add(new ProjectileDefinition { EventName = "axe" });
        var manager = Manager(skeleton, Def("slash", slash, Step("a2", ActionButton.X, 0.2f, 0.45f), Step("a3", ActionButton.Y)));
        var opened = new List<Combo>();
        manager.CanCombo.Add(opened.Add);

        var first = manager.FeedAction(ActionButton.X);
        Assert.Equal("a1", first.AnimationName);
        Assert.Equal(0.5f, first.ComboMovement.Duration);
        Assert.Equal("axe", first.GetProjectile("axe").EventName);
        skeleton.state.SetAnimation(0, "a1", false);
        // Fifteen frames with the real track are expected to cross the opening of a1's window,
        // announcing it once through CanCombo.
        for (int i = 0; i < 15; i++)
        {
            Frames(1);
            manager.Update(Time.deltaTime, 0, skeleton.state.GetCurrent(0));
        }
        Assert.Single(opened);

        var second = manager.FeedAction(ActionButton.X);
        Assert.Equal("a2", second.AnimationName);
        Assert.Equal(1, second.Index);

        // After a break and 0.25 s, the same button starts the combo again at a1.
        manager.BreakCombo();
        Run(manager, 0.25f);
        Assert.Equal("a1", manager.FeedAction(ActionButton.X).AnimationName);
        // After Clear, 0.3 s more must raise no second announcement.
        manager.Clear();
        Run(manager, 0.3f);
        Assert.Single(opened);

        var names = new HashSet<string>();
        manager.FillProjectileNames(names);
        // Only the projectile event names from the steps are collected.
        Assert.Equal(new[] { "axe" }, names);
    }

    [Fact]
    public void ATieKeepsTheFirstComboAndBreaksTheOther()
    {
        // Both combos open on X, so the first X starts both; the expected result is that slash is
        // kept and kick is broken.
        var manager = Manager(Viking(), Def("slash", Step("a1", ActionButton.X), Step("a2", ActionButton.X)), Def("kick", Step("b1", ActionButton.X), Step("b2", ActionButton.Y)));

        Assert.Equal("a1", manager.FeedAction(ActionButton.X).AnimationName);
        // Y would be kick's next step, but kick was broken, so nothing answers.
        Assert.Null(manager.FeedAction(ActionButton.Y));
        Assert.Equal("a2", manager.FeedAction(ActionButton.X).AnimationName);
    }

    [Fact]
    public void AManagerWithoutComboDataFillsNoProjectileNames()
    {
        var manager = new ComboManager();
        manager.Init();
        var names = new HashSet<string>();

        manager.FillProjectileNames(names);

        Assert.Empty(names);
    }

    [Fact]
    public void TheLastStepStartsTheCooldown()
    {
        var slash = Def("slash", Step("a1", ActionButton.X, 0, 0.5f), Step("a2", ActionButton.X, 0, 0.5f));
        // The one-second cooldown starts once the last step, a2, has been given out.
        slash.Cooldown = 1f;
        var manager = Manager(Viking(), slash);

        manager.FeedAction(ActionButton.X);
        Assert.Equal("a2", manager.FeedAction(ActionButton.X).AnimationName);
        // At 0.9 s the cooldown still refuses X; after 0.2 s more, the combo restarts at a1.
        Run(manager, 0.9f);
        Assert.Null(manager.FeedAction(ActionButton.X));
        Run(manager, 0.2f);
        Assert.Equal("a1", manager.FeedAction(ActionButton.X).AnimationName);
    }

    [Fact]
    public void AComboWhoseOwnWindowWasMissedIsBrokenWhenAnotherLeads()
    {
        var kick = Def("kick", Step("b1", ActionButton.X, 0.1f, 0.3f), Step("b2", ActionButton.Y));
        var manager = Manager(Viking(), Def("slash", Step("a1", ActionButton.X, 0.1f, 0.3f), Step("a2", ActionButton.Y)), kick);
        // Kick's conditions are refused at first, so only slash starts on the first X.
        var fighter = new Fighter { Refused = kick.Conditions };
        Assert.Equal("a1", manager.FeedAction(ActionButton.X, false, fighter).AnimationName);
        Run(manager, 0.2f);
        fighter.Refused = null;
        // At 0.2 s, inside slash's 0.1–0.3 s window, X cannot advance slash, whose next button is
        // Y, so kick starts with b1 instead.
        Assert.Equal("b1", manager.FeedAction(ActionButton.X, false, fighter).AnimationName);
        Run(manager, 0.15f);

        // At 0.35 s slash's window has passed and kick's is open, so Y gives kick's b2 rather than
        // slash's a2.
        Assert.Equal("b2", manager.FeedAction(ActionButton.Y, false, fighter).AnimationName);
    }

    [Fact]
    public void APressRefusedDuringTheAnimationLeavesALockedComboWhereItWas()
    {
        var skeleton = Viking();
        var manager = Manager(skeleton, Def("slash", Step("a1", ActionButton.X), Step("a2", ActionButton.X), Step("a3", ActionButton.X)));
        manager.FeedAction(ActionButton.X);
        manager.FeedAction(ActionButton.X);
        var track = skeleton.state.SetAnimation(0, "a2", false);
        manager.Update(Dt, 0, track);

        // The press with true as its second argument is refused and leaves the combo at its third
        // step, so the next plain press still gives a3.
        Assert.Null(manager.FeedAction(ActionButton.X, true));
        Assert.Equal("a3", manager.FeedAction(ActionButton.X).AnimationName);
    }

    [Fact]
    public void GatesRefuseUltiEntryAndStaminaAndOnlyTheWinnerSpends()
    {
        var stamina = Step("b1", ActionButton.Ulti);
        stamina.UseStamina = true;
        var manager = Manager(Viking(), Def("slash", Step("a1", ActionButton.X)), Def("ulti", stamina));
        var fighter = new Fighter();

        // With IsAbleToUlti false, the Ulti press is refused before stamina is checked.
        Assert.Null(manager.FeedAction(ActionButton.Ulti, false, fighter, fighter));
        fighter.Ulti = true;
        fighter.Stamina = false;
        // Without stamina the press is refused and the out flag reports the missing stamina.
        Assert.Null(manager.FeedAction(ActionButton.Ulti, out var noStamina, false, fighter, fighter));
        Assert.True(noStamina);
        fighter.Conditions = false;
        Assert.Null(manager.FeedAction(ActionButton.X, false, fighter, fighter));
        fighter.Conditions = fighter.Stamina = true;
        Assert.Equal("b1", manager.FeedAction(ActionButton.Ulti, false, fighter, fighter).AnimationName);
        // Only the last, accepted Ulti press used stamina; the three refused presses spent none.
        Assert.Equal(1, fighter.Spent);
    }

    [Fact]
    public void AIAttackPicksFollowTheChancesAndLuckSkipsTheFirst()
    {
        var manager = new ComboManager { AIUseAttackChance = new List<ActionButtonChance>
        {
            new ActionButtonChance { Item = ActionButton.X, Chance = 0.2f }, new ActionButtonChance { Item = ActionButton.Y, Chance = 0.3f }
        } };
        var picks = new HashSet<ActionButton>();
        var lucky = new HashSet<ActionButton>();
        // Forty draws at each luck level: with no luck both X (0.2) and Y (0.3) appear, while a
        // luck of 0.4 is expected to give only Y.
        for (int i = 0; i < 40; i++)
        {
            picks.Add(manager.AIUseAttackChance.GetRandomByChance<ActionButtonChance, ActionButton>(0).Item);
            lucky.Add(manager.AIUseAttackChance.GetRandomByChance<ActionButtonChance, ActionButton>(0.4f).Item);
        }

        Assert.Equal(2, picks.Count);
        Assert.Equal(new[] { ActionButton.Y }, lucky);
    }

    [Fact]
    public void ComboDataUpkeepFillsDurationsAndPushBackAndNestedCombosJoinOnlyTheFighter()
    {
        var push = Step("a3", ActionButton.Y);
        push.AdditionalEffects.PushBack = new ComboMovement { Use = true };
        var data = ScriptableObject.CreateInstance<ComboData>();
        data.Add(Def("slash", Step("a2", ActionButton.X), Step("missing", ActionButton.X), push));
        var nested = ScriptableObject.CreateInstance<ComboData>();
        var bolt = Step("b1", ActionButton.B);
        bolt.ProjectilePrefabs.Add(new ProjectileDefinition { EventName = "bolt" });
        nested.Add(Def("cast", bolt));
        // The skeleton asset and nested list are private, so reflection sets them, and the
        // skeleton has to be there before UpdateDurations reads animation lengths.
        typeof(ComboData).GetField("SkeletonDataAsset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, SkeletonData());
        typeof(ComboData).GetField("NestedCombos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(data, new List<ComboData> { nested });

        data.UpdateDurations();
        data.Validate();
        // Validate is expected to give the used push-back a duration of 2.
        Assert.Equal(2f, push.AdditionalEffects.PushBack.Duration);
        data.SetCanResetAllSteps(true);
        var all = new List<ComboDefinition>();
        data.GetComboDefinitions(all);
        var manager = new ComboManager { ComboData = data };
        manager.Init(Viking());
        var names = new HashSet<string>();
        manager.FillProjectileNames(names);

        // Durations are read from the JSON, a2 0.6 and a3 0.7, and the step whose animation is
        // absent gets 0.
        Assert.Equal(new[] { 0.6f, 0f, 0.7f }, data[0].Steps.ConvertAll(s => s.AnimationDuration));
        Assert.True(data[0].Steps.TrueForAll(s => s.CanBeReset));
        // The definition list holds the nested combo after the asset's own, while TotalCount still
        // counts 2 definitions.
        Assert.Equal(new[] { "slash", "cast" }, all.ConvertAll(c => c.Name));
        Assert.Equal(2, data.TotalCount);
        Assert.Equal("b1", manager.FeedAction(ActionButton.B).AnimationName);
        // The manager still starts the nested cast on B, but its "bolt" projectile is not
        // collected by FillProjectileNames.
        Assert.Empty(names);
    }

    [Fact]
    public void TimedEffectsLastAsLongAsTheStepsAnimationAndFollowTheirCurves()
    {
        var data = Step("a1", ActionButton.X);
        data.ComboMovement.Value = new Vector3(2, 5, 4);
        data.ComboMovement.CurveX = AnimationCurve.Linear(0, 0, 1, 1);
        data.ComboMovement.CurveZ = AnimationCurve.Linear(0, 1, 1, 1);
        data.SlowDownMovement.Value = 0.5f;
        data.SlowDownMovement.Curve = AnimationCurve.Linear(0, 0, 1, 2);
        var step = Manager(Viking(), Def("slash", data)).FeedAction(ActionButton.X);

        // The counter runs for a1's 0.5 s, so after 0.25 s it is half-way, where CurveX gives 0.5
        // and x is 2 × 0.5 = 1.
        var move = step.ComboMovement.GetCounter(2f);
        move.UpdateCounter(0.25f);
        Assert.Equal(new Vector3(1, 0, 8), move.GetValue());
        Assert.True(move.IsInEffect);
        move.UpdateCounter(0.5f);
        // After 0.25 + 0.5 = 0.75 s the effect is over, with TimeLeft 0.5 − 0.75 = −0.25, and x
        // stays at its full 2.
        Assert.False(move.IsInEffect);
        Assert.Equal(-0.25f, move.TimeLeft, 4);
        Assert.Equal(new Vector3(2, 0, 8), move.GetValue());
        var slow = step.SlowDownMovement.GetCounter();
        slow.OverrideCounter(0.75f);
        // The expected 0.75 is Value 0.5 times the curve's 1.5 at 0.75.
        Assert.Equal(0.75f, slow.GetValue(), 4);
        // The stop-movement duration also follows a1's 0.5 s.
        Assert.Equal(0.5f, step.StopMovement.Duration);
        move.Return();
        // A returned counter is handed out again by the next GetCounter call, as the same
        // instance.
        Assert.Same(move, step.ComboMovement.GetCounter());
        var trip = new TripComboMovement(0.3f) { Value = Vector3.one };
        // A trip movement of 0.3 s gives a zero vector for these arguments and locks facing.
        Assert.Equal(Vector3.zero, trip.GetValue(0.1f, 1));
        Assert.True(trip.LockFacing);
    }
}
