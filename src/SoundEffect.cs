/*
 * Plays its AudioSource with a random volume and pitch and keeps the source disabled while idle.
 * Play enables the source, starts playback, and starts a coroutine that disables it again once
 * playback ends. Init runs lazily from Play if Awake hasn't run yet.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffect:MonoBehaviour{
	public Range Volume;
	public Range Pitch;

	protected AudioSource _source;
	private bool _inited;

	private void Awake(){
		if(!_inited)Init();
	}

	private void Init(){
		_source=GetComponent<AudioSource>();
		_source.enabled=false;
		_inited=true;
	}

	public virtual void Play(){
		// Coroutines can't start on an inactive object, so Play returns early instead.
		if(!gameObject.activeInHierarchy)return;
		if(!_inited)Init();
		_source.enabled=true;
		_source.pitch=Pitch.RandomValue;
		_source.volume=Volume.RandomValue;
		_source.Play();
		StartCoroutine(_trackDisable());
	}

	private void OnDisable(){
		_source.enabled=false;
	}

	/// <summary>
	/// Polls once per frame until the source stops, then disables it.
	/// </summary>
	protected IEnumerator _trackDisable(){
		while(_source.isPlaying)yield return null;
		_source.enabled=false;
	}
}
