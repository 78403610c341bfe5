/*
 * Holds the heat material, colors and curve; Init, called from GameObjectPool.Awake, creates the
 * behavior manager and parents it under this object.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class SharedGlobals : MonoBehaviour {

	public Material HeatMaterial;

	public Color HeatStartColor;
	public Color HeatEndColor;

	public CurveValue HeatCurve;

	internal void Init()
    {
        var bm = Behavior.CreateBehaviorManager();

        if(bm == null)
        {
            return;
        }

        bm.transform.parent = this.transform;
    }
}
