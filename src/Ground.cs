using System;
using UnityEngine;

public class Ground : MonoBehaviour
{
	private void Awake()
	{
		if (I != null)
			Debug.LogError("More than one Ground instance.");

		I = this;

		Transform = transform;

		// The world z range is computed once from two local points on the z axis, so later moves
		// or rotations of the ground do not update it.
		var f = Transform.TransformPoint(0, 0, ZRange.Min);
		var t = Transform.TransformPoint(0, 0, ZRange.Max);

		TransformedZRange = new Range(f.z, t.z);
	}


	public static Ground I { get; private set; }



	#region Range for spawning things
	[Header("Ranges for spawning things")]
	[SerializeField]
	private Range XRange;
	[SerializeField]
	private Range YRange;
	[SerializeField]
	private Range ZRange;

	private Range TransformedZRange;

	private Transform Transform;

	#endregion

	public Vector3 GetRandomPosition()
	{
		return Transform.TransformPoint(new Vector3(XRange.RandomValue, YRange.RandomValue, ZRange.RandomValue));
	}

	public Range GetTransformedZRange()
	{
		return TransformedZRange;
	}

	public float ClampToZRange(float value)
	{
		return TransformedZRange.Clamp(value);
	}

	private void OnDestroy()
	{
		if (I == this)
			I = null;
	}
}
