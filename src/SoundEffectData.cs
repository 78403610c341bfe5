/*
 * Serializable pairing of an SFXClip with volume and pitch ranges, both defaulting to exactly 1.
 */
using System;

[Serializable]
public class SoundEffectData{
	public SFXClip SFX;
	public Range Volume=new Range(1,1);
	public Range Pitch=new Range(1,1);
}
