/*
 * Turns the SkeletonAnimation off while GameGlobals.Global.IsVisible reports its position as not
 * visible, with a margin of 5, and back on when it becomes visible. Start waits one frame, then
 * applies StartEnabled. Update does nothing until then.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class TurnOffSkeletonWhenInvisible : MonoBehaviour
{

	private SkeletonAnimation SkeletonAnimation;

	public bool StartEnabled = false;

	private Transform Transform;
	private bool _inited;

	
	void ensureSkeletonAnimationReference()
	{
		if (this.SkeletonAnimation == null)
		{
			this.SkeletonAnimation = GetComponent<SkeletonAnimation>();
		}
		if (this.SkeletonAnimation == null)
		{
			Debug.LogError("SkeletonAnimation not present in TurnOffSkeletonWhenInvisible.");
		}
	}

	private bool _visible = true;
	private IEnumerator Start()
	{
		ensureSkeletonAnimationReference();
		yield return null;
		{
			_visible = this.SkeletonAnimation.enabled = StartEnabled;

		}
		Transform = transform;
		_inited = true;
	}

	private void Update()
	{
		if (!_inited)
		{
			return;
		}
		// _visible mirrors enabled, so the component is written only on a change.
		if (GameGlobals.Global.IsVisible(Transform.position, 5f))
		{
			if(_visible)
			{
				
			}
			else
			{
				_visible = this.SkeletonAnimation.enabled = true;
				
			}
		}
		else
		{
			if (_visible)
			{
				_visible = this.SkeletonAnimation.enabled = false;
			}
			else
			{
				
			}
		}
	}
}
