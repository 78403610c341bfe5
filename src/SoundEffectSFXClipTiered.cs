using UnityEngine;

[RequireComponent(typeof(AudioSource))]//This way we can check if the component has been enabled or disabled anytime
public class SoundEffectSFXClipTiered:SoundEffect{
	public SFXClip SFX;


	public override void Play(){
		_source.enabled=true;
		_source.pitch=Pitch.RandomValue;
		_source.volume=Volume.RandomValue;
		_source.PlayOneShot(SFX.Clip);
		StartCoroutine(_trackDisable());
	}

	/// <summary>
	/// The tier is clamped to the clip array, so a tier of 5 with three clips plays the last one,
	/// and a negative tier plays the first.
	/// </summary>
	public void PlayTiered(int tier){
		if(_source==null){return;}//looks like some of the sources have been destroyed, added this to avoid crashes
		_source.enabled=true;
		_source.PlayOneShot(SFX.Clips[Mathf.Clamp(tier,0,SFX.Clips.Length-1)]);
		StartCoroutine(_trackDisable());
	}
}
