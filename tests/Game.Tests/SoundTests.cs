/*
 * Checks sound components: a pooled effect that returns itself to the pool after playing, timed
 * players that keep only their listed sounds, and an event player that appends its child sounds to
 * its list. Player gives each player object one child sound named "child" before adding the
 * component, and Sound builds a SoundEffect with volume and pitch fixed at 1. Tests can therefore
 * tell listed sounds from child sounds by name.
 */
using Scenes;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    [Fact]
    public void PooledSoundGoesBackToThePoolAfterItsClip()
    {
        // The menu scene fills the pool, and the test waits for Initialized before taking an
        // object from it.
        Load(GameScenes.Menu);
        PoolTests.FramesUntil(() => GameObjectPool.I.Initialized);
        var sound = GameObjectPool.I.GetObjectForType(MenuPool.Sound);
        var source = sound.GetComponent<AudioSource>();

        // PlayAndReturn starts the source at once with a volume between 0.8 and 1. After 45 frames
        // the clip is over, the object is inactive, its source is disabled and it is parented
        // under the pool again.
        sound.GetComponent<SoundEffectSFXClip>().PlayAndReturn(MenuPool.Sound);
        Assert.True(source.enabled && source.isPlaying);
        Assert.InRange(source.volume, 0.8f, 1f);
        Frames(45);

        Assert.False(sound.activeSelf);
        Assert.False(source.enabled);
        Assert.Same(GameObjectPool.I.transform, sound.transform.parent);
    }

    [Fact]
    public void TimedSoundsKeepTheirListWhenNotAskedToAddChildren()
    {
        var every = Player<PlaySoundEverySeconds>();
        var chance = Player<PlaySoundEverySecondsChance>();
        // With AddChildrenSounds off, each player's list holds only its listed sound and not the
        // "child" sound that Player created, so whatever the player picks must be the listed one.
        every.AddChildrenSounds = chance.AddChildrenSounds = false;
        // A range from 0.1 to 0.1 fixes the interval, and Chance is 1, so both players are
        // expected to have played within ten frames.
        every.Seconds = chance.Seconds = new Range(0.1f, 0.1f);
        chance.Chance = 1;
        var listed = new[] { Sound("listed", null), Sound("listed", null) };
        every.Sounds.Add(listed[0]);
        chance.Sounds.Add(listed[1]);

        Frames(10);

        Assert.All(listed, s => Assert.True(s.GetComponent<AudioSource>().isPlaying));
    }

    [Fact]
    public void HubSoundsAddTheChildrenToTheListedOnes()
    {
        var board = new GameObject("Board").AddComponent<BoardManager>();
        // The board is disabled, yet the event sent by hand below still has to reach the child
        // player.
        board.enabled = false;
        var sounds = Player<SoundOnRuneBoardEvent>();
        sounds.transform.SetParent(board.transform);
        sounds.Event = RuneBoardEvents.BoardCompleted;
        sounds.Sounds.Add(Sound("listed", null));

        // One frame lets the player start and append its child, so the list reads the listed sound
        // first and then the child.
        Frames(1);
        board.SendEvent(RuneBoardEvents.BoardCompleted);

        Assert.Equal(new[] { "listed", "child" }, sounds.Sounds.ConvertAll(s => s.name));
        Assert.Contains(sounds.Sounds, s => s.GetComponent<AudioSource>().isPlaying);
    }

    private static T Player<T>() where T : Component
    {
        // The child sound exists before T is added, so T can find it when it starts.
        var player = new GameObject(typeof(T).Name);
        Sound("child", player.transform);
        return player.AddComponent<T>();
    }

    private static SoundEffect Sound(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.AddComponent<AudioSource>().clip = AudioClip.Create(name, 1);
        var sound = go.AddComponent<SoundEffect>();
        sound.Volume = sound.Pitch = new Range(1, 1);
        return sound;
    }
}
