using UnityEngine;
using Spine.Unity;

public class ApplyRagdoll : MonoBehaviour {
    /// <summary>
    /// Set by other code; the ragdoll is applied once, on the first Update after this flag turns
    /// true.
    /// </summary>
    public bool ApplyNextUpdate = false; // Spine ragdoll needs to be applied 1 update before level of details script in SpineActor starts disabling transforms
    bool applied = false;
    SkeletonRagdoll ragdoll;

	// Use this for initialization
	void Start () {

        ragdoll = GetComponent<SkeletonRagdoll>();
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (!applied && ApplyNextUpdate)
        {
            ragdoll.Apply();
            applied = true;
        }
	}
}
