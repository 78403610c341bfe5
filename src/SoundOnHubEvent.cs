/*
 * Plays one randomly chosen SoundEffect from Sounds whenever the configured hub event fires.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SoundOnHubEvent<T1, T2, T3> : OnEventHandler<T1, T2, T3>
    where T1 : MonoBehaviour, IHaveEventHub<T1, T2, T3>
    where T2 : IEventHubArgument<T3>
{
    public List<SoundEffect> Sounds;
    public bool AddChildrenSounds = true;

    protected override void Start()
    {
        base.Start();
        // Runs after subscription; passing true includes inactive children and this object, and
        // entries already listed are added again, raising their odds.
        if (AddChildrenSounds)
        {
            Sounds.AddRange(GetComponentsInChildren<SoundEffect>(true));
        }
    }

    protected override void OnEvent(T1 actor, T2 e)
    {
        // An empty list logs an error and plays nothing.
        if (Sounds.Count == 0)
        {
            Debug.LogError("No sound effects present");
            return;
        }
        Sounds.RandomElement().Play();
    }
}
