/*
 * On start, fetches the configured sound for this object's rune-board event, then copies its clip
 * to the AudioSource and its volume and pitch to the SoundEffect.
 */
using UnityEngine;
using UpgradeRunes;

public class attachSoundFromCollection : MonoBehaviour
{
    private RuneBoardEvents eventType;
    void Start()
    {
        eventType = GetComponent<SoundOnRuneBoardEvent>().Event;
        AudioSource source = GetComponent<AudioSource>();
        SoundsToEventAutoAttache sound = ItemsTypeResources.Instance.GetClipForEvent(eventType);
        source.clip = sound.clip;
        var soundEffect = GetComponent<SoundEffect>();
        soundEffect.Volume = sound.Volume;
        soundEffect.Pitch = sound.Pitch;
    }
}
