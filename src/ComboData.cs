/*
 * Asset holding combo definitions plus nested ComboData assets whose combos are included
 * recursively. GetInitializedCombos and GetComboDefinitions append this asset's combos first, then
 * each nested asset depth-first, into the caller's list. UpdateDurations, Validate and
 * SetCanResetAllSteps touch only this asset's own combos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(fileName="NewComboData")]
public class ComboData : ScriptableObject {
    [SerializeField]
    private SkeletonDataAsset SkeletonDataAsset;
	[SerializeField]
	private List<ComboData> NestedCombos = new List<ComboData>();
    [SerializeField]
    private List<ComboDefinition> Combos = new List<ComboDefinition>();

    public void GetInitializedCombos(Action<Combo> timeRangeOn, List<Combo> list, SkeletonAnimation skeleton=null){
        for(int i=0,l=Count;i<l;i++){
            var combo=this[i].GetCombo(skeleton);
            // Each Combo is subscribed to the callback, so whoever passes it must remove it later,
            // as ComboManager.Clear does.
            if(timeRangeOn!=null)combo.TimeRangeOn.Add(timeRangeOn);
            list.Add(combo);
        }
        foreach(var nested in NestedCombos){
        	nested.GetInitializedCombos(timeRangeOn,list,skeleton);
        }
    } 

    public void GetComboDefinitions(List<ComboDefinition> list){
        for(int i=0,l=Count;i<l;i++){
            var combo=this[i];
            list.Add(combo);
        }
        foreach(var nested in NestedCombos){
        	nested.GetComboDefinitions(list);
        }
    }

	public ComboDefinition this[int i]{
		get{
			return Combos[i];
		}
	}

	public void UpdateDurations(){
        // Without a skeleton asset, durations are left unchanged. Missing animations are logged
        // and skipped.
        if(SkeletonDataAsset==null)return;
		var skeletonData=SkeletonDataAsset.GetSkeletonData(false);
		foreach(var combo in Combos){
			foreach(var step in combo.Steps){
				var animation=skeletonData.FindAnimation(step.Animation);
				if(animation==null){
					Debug.LogError("Animation: "+step.Animation+" not found.");
					continue;
				}
				step.SetAnimationDuration(animation.Duration);
			}	
		}
	}

	public void Validate(){
		for(int i=0,l=Combos.Count;i<l;i++){
			var combo=Combos[i];
			combo.Validate();
		}
	}

	public void SetCanResetAllSteps(bool val){
		for(int j=0,k=Combos.Count;j<k;j++){
			var combo=Combos[j];
			for(int i=0,l=combo.Steps.Count;i<l;i++){
				var step=combo.Steps[i];
				step.CanBeReset=val;
			}
		}
	}

	public int Count{
		get{
			return Combos.Count;
		}
	}

	/// <summary>
	/// Adds each nested asset's own Count but not its nested assets. For example, 2 own combos plus
	/// a nested asset with 3 own and a further nested 4 gives 5.
	/// </summary>
	public int TotalCount{
		get{
			var count=Combos.Count;
			foreach(var combo in NestedCombos){
				count+=combo.Count;
			}
			return count;
		}
	}

	public void Add(ComboDefinition definition){
		Combos.Add(definition);
	}
}
