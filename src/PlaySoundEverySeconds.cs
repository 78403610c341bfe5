using System.Collections.Generic;
using UnityEngine;

public class PlaySoundEverySeconds:MonoBehaviour{
	public List<SoundEffect> Sounds;
	public Range Seconds;
	public bool AddChildrenSounds=true;
	private float _timeSinceLastSound;

	private void Start(){
		// With AddChildrenSounds the list is filled with every SoundEffect under this object,
		// including one on this object itself.
		if(AddChildrenSounds)GetComponentsInChildren(Sounds);
		_timeSinceLastSound=Seconds.RandomValue;
	}

	private void Update(){
		_timeSinceLastSound-=Time.deltaTime;
		// Only one sound fires per frame even if deltaTime overshoots by more than a whole
		// interval.
		if(_timeSinceLastSound<0){
			Sounds.RandomElement().Play();
			_timeSinceLastSound=Seconds.RandomValue;
		}
	}
}
