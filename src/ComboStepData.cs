/*
 * Serialized per-step settings edited in the inspector: animation name, button, timing window,
 * damage, stamina, effects and projectiles. ComboData fills AnimationDuration from the skeleton,
 * and Validate copies the push-back duration into the push-back effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ComboStepData{
	public string Animation;
	public ActionButton ActionButton;
	[Tooltip("Czas, w którym możesz wykonać kolejną akcję (wewnatrz przedzialu)")]
	public TimeRange TimeRange;

	[Tooltip("Read only, pamiętaj kliknąc na dole")]
	public float AnimationDuration;
	[Tooltip("atk * (1.0f + BonusDamage) * multiplier")]
	public float BonusDamage;
	public float SpeedBonusDamage;
	[Tooltip("Do tej klatki przeskoczy puszczenie przycisku, w przedziale [AttackFrame, TimeRange.Min] postać nie może się obracać")]
	public int AttackFrame;
	public DamageType DamageType;
	public bool CanBeReset;
	public bool IsDodge;
	public float DodgeTime;
	public bool UseStamina;
	public List<ProjectileDefinition> ProjectilePrefabs;
	[Range(-1,1)]
	public float BonusHeat;
	public StopMovement StopMovement;
	public CurveTimedEffect SlowDownMovement;
	public ComboMovement ComboMovement;
	public AdditionalEffects AdditionalEffects;

	[Tooltip("0: bieg, 1: atak, x: cos innego")]
	public int AnimationTrack=1;
	[Tooltip("Gdy track inny niż 0, czy mam domixować movement na tym tracku (zeby nie bylo przeskoku, gdy track sie skonczy")]
	public bool MixMovementAnimation=true;

	public void SetAnimationDuration(float duration){
		AnimationDuration=duration;
	}

	public override string ToString(){
		return string.Format("ComboStep [ Animation = {0}, ActionButton = {1} ]", Animation, ActionButton);
	}

	/// <summary>
	/// Returns at the first missing or unused link, so only an active PushBack receives
	/// PushBackDuration, which defaults to 2 s.
	/// </summary>
	public void Validate(){
		if(AdditionalEffects==null)return;
		if(AdditionalEffects.PushBack==null)return;
		if(!AdditionalEffects.PushBack.Use)return;
		AdditionalEffects.PushBack.Duration=AdditionalEffects.PushBackDuration;
	}

	/// <summary>
	/// ProjectilePrefabs must be non-null, and duplicate event names collapse into one set entry.
	/// </summary>
	public void FillProjectileNames(HashSet<string> set){
		for(var i=0;i<ProjectilePrefabs.Count;i++){
			var pd=ProjectilePrefabs[i];
			set.Add(pd.EventName);
		}
	}
}

/// <summary>
/// Pairs an event name with the prefab that ComboStep.GetProjectile returns for it.
/// </summary>
[Serializable]
public class ProjectileDefinition{
	public string EventName;
	public GameObject ProjectilePrefab;
}
