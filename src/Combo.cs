/*
 * Tracks progress through one combo, a ring of steps where each accepted press starts a clock for
 * its step. FeedAction decides whether a press is accepted, starts that step's clock and returns
 * it. The caller then passes the chosen clock to Use, which records it as the global step, starts
 * the cooldown after the last step, and breaks this combo when another combo's step uses a
 * different button. Update advances the current clock, counts the cooldown down, and raises
 * TimeRangeOn once each time the window opens while a next step exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Combo {
	private List<ComboStep> Steps;
	private int _stepIndex;

	private ComboStepClock CurrentStepClock;
	private ComboStep NextStep;
	private ComboStepClock _currentGlobal;

	private ComboDefinition Definition;
	private Spine.TrackEntry _currentAnimation;

	private float _cooldownCounter;

	/// <summary>
	/// True while the animation passed to the last Update still has time left before its end. Null
	/// means nothing is playing.
	/// </summary>
	private bool _isAnimationPlaying{
		get{
			return _currentAnimation!=null&&_currentAnimation.Time<_currentAnimation.EndTime;
		}
	}

	private bool _timeRangeIsOn;
	public GenericEvent<Combo> TimeRangeOn=new GenericEvent<Combo>();

	public Combo(ComboDefinition definition, SkeletonAnimation skeleton=null) {
		Definition=definition;
		Steps=new List<ComboStep>(definition.Steps.Count);
		for(var i=0;i<definition.Steps.Count;i++){
			Steps.Add(new ComboStep(definition.Steps[i],skeleton));
		}

		// -1 means no step has started, and GoToNextStep raises it to 0 for the first step.
		// Steps[0] requires at least one step, so an empty definition throws.
		_stepIndex=-1;
		
		CurrentStepClock=null;
		NextStep=Steps[0];
	}

	public void Update(float deltaTime, float timeRangeAdjustment=0,Spine.TrackEntry currentAnimation=null){
		if(CurrentStepClock!=null)CurrentStepClock.Update(deltaTime,currentAnimation);
		if(_cooldownCounter>0)_cooldownCounter-=deltaTime;
		// The window only counts while this combo owns the global step, so other combos' windows
		// don't raise it. _timeRangeIsOn makes the event fire once per entry into the window
		// rather than every frame.
		if(_currentGlobal!=null&&_currentGlobal==CurrentStepClock&&_currentGlobal.IsTimeRangeHit(timeRangeAdjustment)&&NextStep!=null){
			if(!_timeRangeIsOn){
				_timeRangeIsOn=true;
				TimeRangeOn.Invoke(this);
			}
		}else{
			_timeRangeIsOn=false;
		}
		// Stored after the checks, so _isAnimationPlaying in FeedAction sees this frame's
		// animation.
		_currentAnimation=currentAnimation;
	}

	public void Use(ComboStepClock step){
		_currentGlobal=step;
		if(step==null)return;
		// Using this combo's own final step starts the cooldown, which blocks FeedAction until it
		// counts down. For example, with 3 steps this happens at ComboIndex 2.
		if(CurrentStepClock==step&&step.ComboIndex==Steps.Count-1){
			_cooldownCounter=Definition.Cooldown;
		}
		// A step from another combo with a different button resets this combo, while a same-button
		// step keeps its progress.
		if(_currentGlobal!=CurrentStepClock&&CurrentStepClock!=null){
			if(_currentGlobal.Step.ActionButton!=CurrentStepClock.Step.ActionButton){
				BreakCombo();
			}
		}
	}

	private void ResetToFirstStep(){
		_stepIndex=-1;
		if(CurrentStepClock!=null)CurrentStepClock.Return();
		CurrentStepClock=null;
		NextStep=Steps[0];
		// This leaves the combo on step 0 with its clock running, whereas BreakCombo leaves no
		// step started.
		GoToNextStep();
	}

	private void GoToNextStep(){
		_stepIndex++;
		// The index wraps, so after the last step the next press starts at step 0. With 3 steps,
		// index 2 goes to 0.
		if(_stepIndex>=Steps.Count)_stepIndex=0;

		if(CurrentStepClock!=null)CurrentStepClock.Return();
		CurrentStepClock=Steps[_stepIndex].StartClock(_stepIndex);

		var nextStepIndex=_stepIndex+1;
		if(nextStepIndex>=Steps.Count)nextStepIndex=0;
		NextStep=Steps[nextStepIndex];
	}

	public void BreakCombo(){
		_stepIndex=-1;
		if(CurrentStepClock!=null)CurrentStepClock.Return();
		CurrentStepClock=null;
		NextStep=Steps[0];
	}

	public ComboStepClock FeedAction(ActionButton actionButton, bool lockToFirstStep=false, IConditionManager conditionManager=null, IStaminaManager staminaManager=null, bool ignoreAnimation=false){
		return FeedAction(actionButton,out _,lockToFirstStep,conditionManager,staminaManager,ignoreAnimation);
	}

	public ComboStepClock FeedAction(ActionButton actionButton, out bool failedBecauseNoStamina, bool lockToFirstStep=false, IConditionManager conditionManager=null, IStaminaManager staminaManager=null, bool ignoreAnimation=false){
		failedBecauseNoStamina=false;
		// Checks run in this order: cooldown, ultimate permission, entry conditions (only before
		// the first step), stamina, then timing.
		if(_cooldownCounter>0)return null;
		if(actionButton==ActionButton.Ulti){
			if(conditionManager==null||!conditionManager.IsAbleToUlti())return null;
		}
		if(_stepIndex==-1&&conditionManager!=null&&!conditionManager.CheckComboConditions(Definition.Conditions))return null;
		if(staminaManager!=null){
			// Missing stamina is only recorded here. The out flag keeps it only when the press
			// would otherwise have matched, and rejections for other reasons clear it.
			if(NextStep.UseStamina&&!staminaManager.CanUseStamina())failedBecauseNoStamina=true;
		}
		// The press came outside the global step's window. Only the first step's button can then
		// restart this combo, and only when no animation is playing.
		if(!ignoreAnimation&&_currentGlobal!=null&&!_currentGlobal.IsTimeRangeHit()){
			if(Definition.Steps[0].ActionButton!=actionButton){
				failedBecauseNoStamina=false;
				return null;
			}
			if(_isAnimationPlaying){
				failedBecauseNoStamina=false;
				return null;
			}
			if(failedBecauseNoStamina){
				return null;
			}
			ResetToFirstStep();
			
			return CurrentStepClock;
		}
		if(NextStep.ActionButton!=actionButton){
			failedBecauseNoStamina=false;
			return null;
		}
		if(failedBecauseNoStamina){
			return null;
		}
		// When another combo owns the global step and this combo's own clock is outside its
		// window, the press breaks this combo instead of continuing it.
		if(_currentGlobal!=CurrentStepClock&&CurrentStepClock!=null&&_currentGlobal!=null){
			if(!CurrentStepClock.IsTimeRangeHit()){
				BreakCombo();
				return null;
			}
		}
		if(lockToFirstStep){
			// With a lock, a playing animation refuses the press before the reset, so the combo
			// keeps its step.
			if(!ignoreAnimation&&_isAnimationPlaying){
				failedBecauseNoStamina=false;
				return null;
			}
			ResetToFirstStep();
		}else{
			GoToNextStep();
		}
		return CurrentStepClock;
	}
}
