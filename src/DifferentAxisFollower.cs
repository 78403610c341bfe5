/*
 * Keeps this object at a remapped copy of a target's position and optionally turns it about its
 * parent to match the main camera's roll. The remap swaps the target's Y and Z and applies
 * per-axis scale and an offset. Update does the work, also in edit mode. It skips everything while
 * the target stands still, so rotation is refreshed only when the target moves. Init places the
 * object at once and records the position so the next Update does not repeat the placement.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DifferentAxisFollower : MonoBehaviour
{
	public enum AxisToAxis
	{
		xyzToxzy,
		xyzToxzyAddZtoY
	}

	public Vector3 Offset = new Vector3();
	public Transform Target; 
	public AxisToAxis AxisTranslation = AxisToAxis.xyzToxzy;
	public Vector3 AxisScale = Vector3.one;
	public bool RotateToCamera = true;
	protected Transform Transform;
	protected Transform MainCameraTransform;
	private Vector3 _targetPreviousPosition = Vector3.zero;

	protected virtual void Awake()
	{
		Transform = transform;
		if(Camera.main != null)
			MainCameraTransform = Camera.main.transform;
	}

	protected virtual void OnEnable()
	{
		if(Camera.main != null)
			MainCameraTransform = Camera.main.transform;
		Update();
	}

	protected virtual void OnDisable()
	{
		MainCameraTransform = null;
	}

	protected virtual void Update()
	{
		// Either a target or a parent is required, since the parent is the fallback.
		if(Target == null)
			Target = Transform.parent;
		
		var newPosition = Target.position;
		if(_targetPreviousPosition == newPosition)
			return;
		_targetPreviousPosition = newPosition;
		Transform.position = _getTranslatedPosition(newPosition, AxisTranslation, Offset);

		if (RotateToCamera)
		{
			Transform.rotation = Quaternion.identity;
			if (MainCameraTransform == null)
			{
				if (Camera.main != null)
				{
					MainCameraTransform = Camera.main.transform;
				}
				else
				{
					return;
				}
			}
			
			var angle = MainCameraTransform.rotation.eulerAngles.z;
			if (Mathf.Approximately(angle, 0))
				return;
			Transform.rotation = Quaternion.identity;
			Transform.RotateAround(Transform.parent.position, Vector3.forward, angle);
		}
	}

	private Vector3 _getTranslatedPosition(Vector3 target, AxisToAxis translate, Vector3 offset)
	{
		switch (translate)
		{
			case AxisToAxis.xyzToxzy:
				return new Vector3(target.x * AxisScale.x, target.z * AxisScale.z, target.y * AxisScale.y) + offset;
			case AxisToAxis.xyzToxzyAddZtoY:
				// For target (1, 2, 3) with unit scale and zero offset, this mode gives (1, 5, 2),
				// while xyzToxzy gives (1, 3, 2).
				return new Vector3(target.x *  AxisScale.x, target.z * AxisScale.z + target.y * AxisScale.y, target.y * AxisScale.y) + offset;
		}

		return Vector3.zero;
	}

	public void Init(Transform target)
	{
		Transform = transform;
		Target = target;
		var newPosition = Target.position;
		_targetPreviousPosition = newPosition;
		Transform.position = _getTranslatedPosition(newPosition, AxisTranslation, Offset);
	}
}
