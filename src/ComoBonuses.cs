/*
 * Time-based effect definitions plus pooled counters that read them. A TimedEffect holds a value
 * and a duration, and its subclasses shape that value over time with curves. An EffectCounter
 * taken from a static per-type pool tracks elapsed time against one effect and asks the effect for
 * the value at that time. Return clears the counter and pushes it back for the next Get.
 */
using UnityEngine;

[System.Serializable]
public class TimedEffect<T> {
	public bool Use;
	public T Value=default(T);
	/// <summary>
	/// An auto-property is not serialized by Unity, so Duration is only set at runtime by the combo
	/// code.
	/// </summary>
	public float Duration{get;set;}

	public EffectCounter<T> GetCounter(){
		return EffectCounter<T>.Get(this);
	}

	public EffectCounter<T> GetCounter(float scale){
		return EffectCounter<T>.Get(this,scale);
	}

	/// <summary>
	/// The base effect ignores time and scale and returns Value unchanged.
	/// </summary>
	public virtual T GetValue(float time, float scale){
		return Value;
	}

	/// <summary>
	/// No subclass here overrides Copy, so copying one yields a plain TimedEffect without curves or
	/// extra fields.
	/// </summary>
	public virtual TimedEffect<T> Copy(){
		return new TimedEffect<T>{Use=Use,Value=Value,Duration=Duration};
	}
}

[System.Serializable]
public class StopMovement : TimedEffect<float>{
}

[System.Serializable]
public class ComboMovement : TimedEffect<Vector3>{
	public bool UseOnlyWhenNoInput;
	public AnimationCurve CurveX;
	public AnimationCurve CurveZ;
	public bool RelativeFacing;
	///<summary>Should the sprite rotation be locked?</summary>
	[Tooltip("Should the sprite rotation be locked?")]
	public bool LockFacing;
	///<summary>Initial comb facing lock</summary>
	[Tooltip("Initial comb facing lock")]
	public float LockFacingOverflow;
	[UnityEngine.Serialization.FormerlySerializedAs("LockDirection")]
	public bool LockDirectionOnPlayer;
	[Tooltip("Must be non-zero for the lock to happen")]
	public float LockDirectionDelay;
	public float LockFacingDelay;

	public override Vector3 GetValue(float time, float scale){
		var value=Value;
		// Time is clamped so the curves hold their end values, and Y is always 0. For example,
		// both curves at 0.5 with Value (2,5,4) and scale 1 give (1,0,2).
		time=Mathf.Clamp(time,0,Duration);
		var newValue=new Vector3(CurveX.Evaluate(time)*value.x,0,CurveZ.Evaluate(time)*value.z);
		return newValue*scale;
	}
}

public class TripComboMovement:ComboMovement{
	public TripComboMovement(float duration){
		Duration=duration;
		UseOnlyWhenNoInput=false;
		LockFacingOverflow=.1f;
		LockFacing=true;
		// Both curves are flat zero over the duration, so GetValue gives no movement while the
		// facing lock stays on.
		CurveZ=CurveX=AnimationCurve.Linear(0,0,Duration,0);
	}
	public void SetDuration(float duration){
		Duration=duration;
	}
}

[System.Serializable]
public class CurveTimedEffect : TimedEffect<float>{
	public AnimationCurve Curve;

	/// <summary>
	/// Time is not clamped here, so the curve's own wrap mode decides values past the duration.
	/// </summary>
	public override float GetValue(float time, float scale){
		return Curve.Evaluate(time)*Value*scale;
	}
}

public class EffectCounter<T> : IEffectCounter{
	protected float _counter;
	protected Range _range;
	public float Scale=1f;

	public EffectCounter(TimedEffect<T> effect, float scale){
		Scale=scale;
		Effect=effect;
		// _range is fixed at creation, so a later change to Effect.Duration doesn't move it, while
		// TimeLeft reads the current duration.
		_range=Range.Get(0,Effect.Duration);
		_counter=0;
	}

	public TimedEffect<T> Effect{get;protected set;}

	public bool IsInEffect{
		get{
			return _range.IsWithin(_counter);
		}
	}

	public float TimeLeft{
		get{
			return Effect.Duration-_counter;
		}
	}

	public T GetValue(){
		return Effect.GetValue(_counter,Scale);
	}

	public void UpdateCounter(float deltaTime){
		_counter+=deltaTime;
	}

	public void OverrideCounter(float value){
		_counter=value;
	}

	public void Init(TimedEffect<T> effect, float scale=1){
		Scale=scale;
		Effect=effect;
		_range=Range.Get(0,Effect.Duration);
		_counter=0;
	}

	/// <summary>
	/// After Return, the counter's Effect and _range are null, so it must not be used until Get
	/// hands it out again.
	/// </summary>
	public void Return(){
		Scale=1f;
		Effect=null;
		_range.Return();
		_range=null;
		pool.Push(this);
	}

	/// <summary>
	/// One pool exists per T, shared by all effects of that type. Get reuses a returned counter if
	/// one is available and otherwise allocates.
	/// </summary>
	private static AlmostStack<EffectCounter<T>> pool=new AlmostStack<EffectCounter<T>>();
	public static EffectCounter<T> Get(TimedEffect<T> effect, float scale=1f){
		if(pool.Count>0){
			var counter=pool.Pop();
			counter.Init(effect,scale);
			return counter;
		}else{
			return new EffectCounter<T>(effect,scale);
		}
	}
}

[System.Serializable]
public class AdditionalEffects {
	public bool Stun;
	public StunDuration StunDuration;
	public bool Trip;
	public bool Hide;
	public ComboMovement PushBack;
	/// <summary>
	/// The push-back length is set separately from the animation, 2 seconds by default.
	/// </summary>
	public float PushBackDuration=2f;
	public EffectDefinitionObject[] Effects;
}
