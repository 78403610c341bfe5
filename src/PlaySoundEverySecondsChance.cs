/*
 * Plays a random sound from its list at random intervals drawn from Seconds, but only with
 * probability Chance each time the timer runs out. The timer is rescheduled whether or not a sound
 * played.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaySoundEverySecondsChance:MonoBehaviour{
	public float Chance;
	public List<SoundEffect> Sounds;
	public Range Seconds;
	public bool AddChildrenSounds=true;
	private float _timeSinceLastSound;

	private void Start(){
		if(AddChildrenSounds)GetComponentsInChildren(Sounds);
		_timeSinceLastSound=Seconds.RandomValue;
	}

	private void Update(){
		_timeSinceLastSound-=Time.deltaTime;
		if(_timeSinceLastSound<0){
			// Random.value lies in 0..1, so Chance 0.25 plays on about a quarter of the intervals
			// and Chance 0 never plays.
			if(Random.value<Chance){
				Sounds.RandomElement().Play();
			}
			_timeSinceLastSound=Seconds.RandomValue;
		}
	}
}
