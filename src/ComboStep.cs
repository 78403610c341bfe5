/*
 * Runtime wrapper around one ComboStepData whose properties mostly read through to the data. The
 * constructor resolves the Spine animation by name from the given skeleton and sizes the step's
 * movement effects to its length. StartClock hands the step and its combo position to
 * ComboStepClock, and Index holds the value last written by ComboManager.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ComboStep {
	public StopMovement StopMovement;
	public CurveTimedEffect SlowDownMovement;

	public string AnimationName{get{return _data.Animation;}}

	private ComboStepData _data;
	public ActionButton ActionButton{get{return _data.ActionButton;}}
	public TimeRange TimeRange{get{return _data.TimeRange;}}
	public float AnimationDuration{get{return _data.AnimationDuration;}}
	public float BonusDamage{get{return _data.BonusDamage;}}
	public float SpeedBonusDamage{get{return _data.SpeedBonusDamage;}}
	public int AnimationTrack{get{return _data.AnimationTrack;}}
	public bool MixMovementAnimation{get{return _data.MixMovementAnimation;}}
	public int AttackFrame{get{return _data.AttackFrame;}}
	public DamageType DamageType{get{return _data.DamageType;}}
	public float BonusHeat{get{return _data.BonusHeat;}}
	public bool CanBeReset{get{return _data.CanBeReset;}}
	public bool IsDodge{get{return _data.IsDodge;}}
	public float DodgeTime{get{return _data.DodgeTime;}}
	public bool UseStamina{get{return _data.UseStamina;}}
	public float AttackTime { get; private set; }

	public Spine.Animation Animation { get; private set; }

	public ComboMovement ComboMovement{get{return _data.ComboMovement;}}
	public List<ProjectileDefinition> ProjectilePrefabs{get{return _data.ProjectilePrefabs;}}
	public AdditionalEffects AdditionalEffects{get{return _data.AdditionalEffects;}}

	public ComboStep(ComboStepData data, SkeletonAnimation skeleton) {
		_data=data;
		// Frames are converted at 30 per second, so AttackFrame 15 gives 0.5 s.
		AttackTime=_data.AttackFrame/30f;
		// skeleton is dereferenced here, so a null one throws. A null state logs an error and
		// leaves Animation, StopMovement and SlowDownMovement unset.
		if(skeleton.state==null){
			Debug.LogErrorFormat("Prefab is disabled when initializing ComboSteps: {0} - {1}",skeleton.name,data.Animation);
			return;
		}
		Animation=skeleton.state.Data.SkeletonData.FindAnimation(_data.Animation);
		// These are the same effect objects the data holds, so the duration writes below also
		// change the ComboStepData's effects.
		StopMovement=_data.StopMovement;
		SlowDownMovement=_data.SlowDownMovement;
		if(Animation==null){
			Debug.LogError("Animation not found when preparing combos: "+_data.Animation);
			return;
		}
		StopMovement.Duration=Animation.Duration;
		SlowDownMovement.Duration=Animation.Duration;
		ComboMovement.Duration=Animation.Duration;
		// PushBack takes its own configured duration instead of the animation length.
		if(AdditionalEffects.PushBack!=null&&AdditionalEffects.PushBack.Use){
			AdditionalEffects.PushBack.Duration=AdditionalEffects.PushBackDuration;
		}
	}

	/// <summary>
	/// Linear search that returns the first projectile whose event name matches, or null.
	/// </summary>
	public ProjectileDefinition GetProjectile(string name){
		for(var i=0;i<ProjectilePrefabs.Count;i++){
			var pd=ProjectilePrefabs[i];
			if(pd.EventName==name)return pd;
		}
		return null;
	}

    public int Index { get; set; }

	public ComboStepClock StartClock(int comboIndex) {
		return ComboStepClock.Get(this,comboIndex);
	}
}
