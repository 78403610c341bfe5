/*
 * Owns the runtime combos built from a ComboData asset and arbitrates each button press among
 * them. FeedAction offers the press to every combo and keeps the step with the highest index,
 * breaking the combos whose accepted step lost. It then tells all combos the winner through Use
 * and spends stamina if that step needs it. Each combo's window event is forwarded through
 * CanCombo, Init must run before Update or BreakCombo, and Clear unhooks the forwarding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ComboManager{
	public ActionButton DefaultAIAttack=ActionButton.X;
	public List<ActionButtonChance> AIUseAttackChance;
	public bool CanAICombo;
	public ComboData ComboData;
	private List<Combo> _combos;
	public GenericEvent<Combo> CanCombo=new GenericEvent<Combo>();

	public void Init(SkeletonAnimation skeleton=null){
		if(ComboData==null){
			_combos=new List<Combo>();
			return;
		}
		// TotalCount serves only as the initial list capacity, and the list grows as nested combos
		// are appended.
		_combos=new List<Combo>(ComboData.TotalCount);
		ComboData.GetInitializedCombos(TimeRangeOn,_combos,skeleton);
	}

	public void Clear(){
		CanCombo.Clear();
		if(_combos==null)return;
		for(var i=0;i<_combos.Count;i++){
			_combos[i].TimeRangeOn.Remove(TimeRangeOn);
		}
	}

	private void TimeRangeOn(Combo combo){
		CanCombo.Invoke(combo);
	}

	public void Update(float deltaTime, float timeRangeAdjustment=0, Spine.TrackEntry currentAnimation=null){
		for(int i=0,l=_combos.Count;i<l;i++){
			var combo=_combos[i];
			combo.Update(deltaTime,timeRangeAdjustment,currentAnimation);
		}
	}

	public void BreakCombo(){
		for(int i=0,l=_combos.Count;i<l;i++){
			var combo=_combos[i];
			combo.BreakCombo();
		}
	}

	public ComboStep FeedAction(ActionButton action, bool lockToFirstStep=false, IConditionManager conditionManager=null, IStaminaManager staminaManager=null, bool ignoreAnimation=false){
		return FeedAction(action,out _,lockToFirstStep,conditionManager,staminaManager,ignoreAnimation);
	}

	public ComboStep FeedAction(ActionButton action, out bool failedBecauseNoStamina, bool lockToFirstStep=false, IConditionManager conditionManager=null, IStaminaManager staminaManager=null, bool ignoreAnimation=false){
		failedBecauseNoStamina=false;
		ComboStepClock longestStep=null;
		Combo discardCombo=null;

		if(_combos==null)return null;
		int count=_combos.Count;
		for(int i=0;i<count;i++){
			var stepFailedBecauseNoStamina=false;
			var step=_combos[i].FeedAction(action, out stepFailedBecauseNoStamina,lockToFirstStep, conditionManager, staminaManager, ignoreAnimation);

			if(step!=null){
				// A shorter or equal step from a later combo breaks that combo.
				if(longestStep!=null&&longestStep.ComboIndex>=step.ComboIndex){
					_combos[i].BreakCombo();
					continue;
				}if(longestStep!=null&&step.ComboIndex>longestStep.ComboIndex){
					discardCombo.BreakCombo();
				}
				longestStep=step;
				discardCombo=_combos[i];
			}
			// A stamina failure from any combo is reported, even when another combo accepted the
			// press.
			failedBecauseNoStamina=failedBecauseNoStamina||stepFailedBecauseNoStamina;
		}

		if(longestStep!=null){
			for(int i=0;i<count;i++){
				// Every combo, the winner included, gets Use, so each decides for itself whether
				// to break or start its cooldown.
				_combos[i].Use(longestStep);
			}
			// The winning index is written onto the shared step object so callers of the returned
			// ComboStep can read it.
			longestStep.Step.Index=longestStep.ComboIndex;
			// staminaManager must be non-null whenever a step using stamina wins.
			if(longestStep.Step.UseStamina)staminaManager.UseStamina();
		}
		return longestStep!=null?longestStep.Step:null;
	}

	/// <summary>
	/// Only the asset's direct combos are scanned, not those of nested ComboData assets.
	/// </summary>
	public void FillProjectileNames(HashSet<string> set){
		if(ComboData==null)return;
		for(int i=0,l=ComboData.Count;i<l;i++){
			var combo=ComboData[i];
			combo.FillProjectileNames(set);
		}
	}
}
