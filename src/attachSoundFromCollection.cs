using UnityEngine;
using UpgradeRunes;

/// <summary>
/// On start, copies the clip, volume and pitch for this object's rune-board event from the shared
/// resources.
/// </summary>
public class attachSoundFromCollection : MonoBehaviour
{
    private RuneBoardEvents eventType;
    void Start()
    {
        eventType = GetComponent<SoundOnRuneBoardEvent>().Event;
        AudioSource _source = GetComponent<AudioSource>();
        SoundsToEventAutoAttache clip = ItemsTypeResources.Instance.GetClipForEvent(eventType);
        _source.clip = clip.clip;
        var soundEffect = GetComponent<SoundEffect>();
        soundEffect.Volume = clip.Volume;
        soundEffect.Pitch = clip.Pitch;
    }
}
