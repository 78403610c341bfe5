/*
 * Serializable description of one combo: name, cooldown, start conditions and ordered step data.
 * GetCombo builds a new runtime Combo on each call, while Validate and FillProjectileNames pass
 * the work to every step.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ComboDefinition{
    public string Name;
    public float Cooldown;
    public ComboCondition Conditions=new ComboCondition();
    public List<ComboStepData> Steps=new List<ComboStepData>();

    /// <summary>
    /// Steps must not be empty, since the Combo constructor reads the first step.
    /// </summary>
    public Combo GetCombo(SkeletonAnimation skeleton=null){
        return new Combo(this,skeleton);
    }

    public void Validate(){
        for (int i = 0, l = Steps.Count; i < l; i++){
            ComboStepData step = Steps[i];
            step.Validate();
        }
    }

    public void FillProjectileNames(HashSet<string> set){
        foreach(var step in Steps){
            step.FillProjectileNames(set);
        }
    }
}
