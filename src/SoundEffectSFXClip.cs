using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectSFXClip:SoundEffect,IResetable{
	public SFXClip SFX;
	private string _poolName;
	public string ObjectPoolName{get{return _poolName;}}
	private Range _baseVolume;
	private Range _basePitch;

	/// <summary>
	/// Hides the base Init; it snapshots the current Volume and Pitch so Reset can restore them
	/// after a pooled use.
	/// </summary>
	public void Init(){
		_baseVolume=Volume;
		_basePitch=Pitch;
	}

	/// <summary>
	/// This override skips the activeInHierarchy check and Init that the base Play does, so _source
	/// must already be set by Awake.
	/// </summary>
	public override void Play(){
		_source.enabled=true;
		_source.pitch=Pitch.RandomValue;
		_source.volume=Volume.RandomValue;
		_source.PlayOneShot(SFX.Clip);
		StartCoroutine(_trackDisable());
	}

	private void OnDisable(){
		_source.enabled=false;
	}

	/// <summary>
	/// The object is returned to the named pool 0.1 seconds after the clip has played at its pitch,
	/// e.g. a 1.2 s clip at pitch 1 goes back at 1.3 s.
	/// </summary>
	public void PlayAndReturn(string poolName){
		_source.enabled=true;
		_poolName=poolName;
		_source.pitch=Pitch.RandomValue;
		_source.volume=Volume.RandomValue;
		var clip=SFX.Clip;
		// SFX.Clip is null for an empty clip set, which plays nothing.
		var duration=clip==null?0:clip.length/Mathf.Abs(_source.pitch);
		_source.PlayOneShot(clip);
		StartCoroutine(_delayedReturn(duration+.1f,poolName));
	}

	/// <summary>
	/// Only restores values that Init has captured.
	/// </summary>
	public void Reset(){
		if(_basePitch!=null)Pitch=_basePitch;
		if(_baseVolume!=null)Volume=_baseVolume;
	}

	private IEnumerator _delayedReturn(float delay,string poolName){
		yield return new WaitForSeconds(delay);
		_poolName=poolName;
		ReturnToPool();
	}

	/// <summary>
	/// The pool name comes from the last PlayAndReturn call.
	/// </summary>
	public void ReturnToPool(){
		_source.enabled=false;
		GameObjectPool.I.PoolObject(_poolName,gameObject,this);
	}

	public void OnTakenFromPool(){}
}
