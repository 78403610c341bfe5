/*
 * Checks NestedPrefab components that put a prefab instance under themselves when a scene is
 * built, and that collapse and re-expand it. Also checks the button variant, which relays the
 * instance's clicks, and a sound listener that reaches a BoardManager through a NestedPrefab's
 * instance. Prefabs come from EngineLoop.CreatePrefab. Scenes are assembled inside
 * EngineLoop.Build, and expansion has already happened once Build returns.
 */
using Fenlemex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Nested prefabs expanded in a scene, and a hub listener that finds its hub inside one.
/// </summary>
public class NestedPrefabTests : GameTest
{
    [Fact]
    public void NestedPrefabPlacesItsInstanceUnderItselfAndRebuildsAfterCollapse()
    {
        var badge = EngineLoop.CreatePrefab("Badge");
        // The prefab's own position and the icon's scale of 3 are set so the test can show the
        // slot replaces them.
        badge.transform.position = new Vector3(7, 7, 0);
        var icon = EngineLoop.CreatePrefab("Icon");
        icon.AddComponent<RectTransform>().localScale = new Vector3(3, 3, 3);
        NestedPrefab slot = null, uiSlot = null;
        EngineLoop.Build(() =>
        {
            slot = new GameObject("Slot").AddComponent<NestedPrefab>();
            slot.transform.position = new Vector3(5, 0, 0);
            slot.transform.rotation = Quaternion.Euler(0, 0, 30);
            slot.Prefab = badge;
            slot.StartEnabled = false;
            uiSlot = new GameObject("IconSlot", typeof(RectTransform)).AddComponent<NestedPrefab>();
            uiSlot.Prefab = icon;
        });

        Assert.Equal("Badge(Clone)", slot.Instance.name);
        Assert.Same(slot.transform, slot.Instance.transform.parent);
        // Vector3 == compares approximately in Unity, so small rotation error does not fail this.
        // The instance takes the slot's position, not the prefab's (7, 7, 0).
        Assert.True(new Vector3(5, 0, 0) == slot.Instance.transform.position);
        Assert.Equal(30f, slot.Instance.transform.eulerAngles.z, 3);
        // StartEnabled false leaves the instance inactive.
        Assert.False(slot.Instance.activeSelf);
        // Under a RectTransform slot, the instance's scale of 3 is reset to one.
        Assert.Equal(Vector3.one, uiSlot.Instance.transform.localScale);
        var first = slot.Instance;
        slot.Collapse();
        slot.Expand();
        // Unity destroys objects at the end of the frame, so one frame passes before the old
        // instance reads as null.
        Frames(1);
        Assert.True(first == null);
        // Collapse then Expand leaves exactly one instance under the slot.
        Assert.Equal(1, slot.transform.childCount);
    }

    [Fact]
    public void ButtonNestedPrefabForwardsEachClickOnceAcrossRebuilds()
    {
        var prefab = EngineLoop.CreatePrefab("OkButton");
        prefab.AddComponent<Button>();
        ButtonNestedPrefab holder = null;
        EngineLoop.Build(() =>
        {
            holder = new GameObject("Ok").AddComponent<ButtonNestedPrefab>();
            holder.Prefab = prefab;
        });
        var clicks = 0;
        // OnClick is a non-public instance field, so it is read by reflection.
        var onClick = (UnityEvent)typeof(ButtonNestedPrefab).GetField("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(holder);
        onClick.AddListener(() => clicks++);

        holder.Item.onClick.Invoke();
        holder.Expand();
        holder.Item.onClick.Invoke();
        holder.Collapse();
        holder.Expand();
        holder.Item.onClick.Invoke();

        // Three clicks give exactly three counts, across a repeat Expand and a collapse and
        // rebuild. Rebuilding does not add the listener twice.
        Assert.Equal(3, clicks);
        Assert.Same(holder.Instance.GetComponent<Button>(), holder.Item);
    }

    [Fact]
    public void AButtonNestedPrefabWithoutAPrefabStaysEmpty()
    {
        ButtonNestedPrefab holder = null;
        var log = Logged(() => EngineLoop.Build(() => holder = new GameObject("Ok").AddComponent<ButtonNestedPrefab>()));

        // Building the holder with no prefab logs no error and leaves both Instance and Item null.
        Assert.DoesNotContain("Error", log);
        Assert.Null(holder.Instance);
        Assert.Null(holder.Item);
    }

    [Fact]
    public void AHubListenerFindsItsHubInsideANestedPrefab()
    {
        var boardPrefab = EngineLoop.CreatePrefab("Board");
        // Switched off: the board updates only once the upgrade screen has set it up.
        boardPrefab.AddComponent<BoardManager>().enabled = false;
        NestedPrefab slot = null;
        AudioSource fanfare = null;
        EngineLoop.Build(() =>
        {
            slot = new GameObject("BoardSlot").AddComponent<NestedPrefab>();
            slot.Prefab = boardPrefab;
            var sounds = new GameObject("BoardSounds").AddComponent<SoundOnRuneBoardEvent>();
            sounds.NestedPrefab = slot;
            sounds.Event = RuneBoardEvents.BoardCompleted;
            var effect = new GameObject("Fanfare", typeof(AudioSource)).AddComponent<SoundEffect>();
            effect.transform.SetParent(sounds.transform);
            fanfare = effect.GetComponent<AudioSource>();
            fanfare.clip = AudioClip.Create("fanfare", 1);
        });
        // One frame after the build before the board is fetched from the slot's instance.
        Frames(1);
        var board = slot.Instance.GetComponent<BoardManager>();

        // Only the event the listener was set to, BoardCompleted, plays the child sound effect.
        board.SendEvent(RuneBoardEvents.TabSwitched);
        Assert.False(fanfare.isPlaying);
        board.SendEvent(RuneBoardEvents.BoardCompleted);
        Assert.True(fanfare.isPlaying);
    }
}
