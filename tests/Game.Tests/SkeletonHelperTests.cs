/*
 * Checks the small components that sit beside a Spine skeleton: a skin picked at random at build
 * time, a switch that disables the skeleton while it is out of view, a ragdoll applied one update
 * after a flag, a UI skeleton left without setup, and hair tinting driven by the clan manager's
 * slot list. Most tests create their objects inside EngineLoop.Build, then advance the loop with
 * Frames and read the resulting state.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The helpers that sit beside a viking's skeleton in a scene.
/// </summary>
public class SkeletonHelperTests : GameTest
{
    [Fact]
    public void RandomizeSkinPicksOneOfItsSkinsBeforeTheSkeletonWakes()
    {
        // Eight skeletons each pick from two skins, and the set of names collected must be exactly
        // red and blue, so both skins have to show up at least once and no other skin may appear.
        var skeletons = new List<SkeletonAnimation>();
        EngineLoop.Build(() =>
        {
            for (int i = 0; i < 8; i++)
            {
                var go = new GameObject("Viking");
                var randomize = go.AddComponent<RandomizeSkin>();
                randomize.Skins = new[] { "red", "blue" };
                // The skeleton is given to RandomizeSkin inside the same build block, so the
                // component has its target before the skeleton wakes, which is what the test name
                // requires.
                skeletons.Add(randomize.Skeleton = ComboTests.Skeleton<SkeletonAnimation>(null, go));
            }
        });

        Assert.Equal(new HashSet<string> { "red", "blue" }, new HashSet<string>(skeletons.ConvertAll(s => s.Skeleton.Skin.name)));
    }

    [Fact]
    public void TurnOffSkeletonWhenInvisibleFollowsTheViewAfterStartingAsSet()
    {
        SkeletonAnimation skeleton = null;
        EngineLoop.Build(() =>
        {
            skeleton = ComboTests.Skeleton<SkeletonAnimation>("Viking");
            skeleton.gameObject.AddComponent<TurnOffSkeletonWhenInvisible>();
        });

        // After two frames the skeleton is still disabled, and one more frame at the origin turns
        // it on, so the component holds its starting state before it follows the view.
        Frames(2);
        Assert.False(skeleton.enabled);
        Frames(1);
        Assert.True(skeleton.enabled);
        // At x = 20 the skeleton is out of view, and a single frame is enough for it to be
        // disabled again.
        skeleton.transform.position = new Vector3(20, 0, 0);
        Frames(1);
        Assert.False(skeleton.enabled);
    }

    [Fact]
    public void ApplyRagdollAppliesOnTheUpdateAfterItIsAsked()
    {
        // The ragdoll component is created together with the object, and two frames without the
        // flag must leave it inactive.
        var go = new GameObject("Corpse", typeof(SkeletonRagdoll));
        var apply = go.AddComponent<ApplyRagdoll>();
        Frames(2);
        Assert.False(go.GetComponent<SkeletonRagdoll>().isActive);

        // Setting the flag has no effect at once, and the update on the following frame activates
        // the ragdoll.
        apply.ApplyNextUpdate = true;
        Frames(1);
        Assert.True(go.GetComponent<SkeletonRagdoll>().isActive);
    }

    [Fact]
    public void UISkeletonAnimationLeavesItsSetUpToItsOwner()
    {
        UISkeletonAnimation portrait = null;
        SkeletonAnimation viking = null;
        EngineLoop.Build(() =>
        {
            portrait = ComboTests.Skeleton<UISkeletonAnimation>("Portrait");
            viking = ComboTests.Skeleton<SkeletonAnimation>("Viking");
        });

        // The UI variant has no skeleton after building while the plain one does, so its setup is
        // left to whatever owns the portrait.
        Assert.Null(portrait.skeleton);
        Assert.NotNull(viking.skeleton);
    }

    [Fact]
    public void SetHairColorTintsTheClanManagersSlots()
    {
        SkeletonAnimation skeleton = null;
        EngineLoop.Build(() =>
        {
            // "body" is left off the list of slots to colour so the test can show that unlisted
            // slots keep their colour.
            new GameObject("ClanManager").AddComponent<ClanManager>().VikingSlotsToColor = new List<string> { "hair", "beard", "cape" };
            skeleton = ComboTests.Skeleton<SkeletonAnimation>("Viking");
        });

        VikingSkeletonUtils.SetHairColor(skeleton, new Color(0.5f, 0.25f, 0, 1));

        // With colour (0.5, 0.25, 0, 1), the hair's red becomes 0.5 and the beard's green becomes
        // 0.25, while the body's green stays at 1.
        Assert.Equal((0.5f, 0.25f), (skeleton.Skeleton.FindSlot("hair").r, skeleton.Skeleton.FindSlot("beard").g));
        Assert.Equal(1f, skeleton.Skeleton.FindSlot("body").g);
    }
}
