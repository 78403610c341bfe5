/*
 * Instantiates Prefab as a child of this object on Awake and keeps the instance in a serialized
 * field, reachable through Instance, until Collapse destroys it. Expand returns early while an
 * instance exists or no prefab is set, so repeated calls create at most one copy. Subclasses
 * override Expand and Collapse to add their own steps.
 */
using UnityEngine;

namespace Fenlemex
{   
/// <summary>
/// create nested prefabs on awake
/// </summary>
    [System.Serializable]
public class NestedPrefab : MonoBehaviour
{
    public GameObject Prefab;

    /// <summary>
    /// UnityEngine.GameObject from a prefab instantiated from this class, base for GenericNestedPrefab<T>
    /// </summary>
    public GameObject Instance
    {
        get
        {
            return _nestedPrefabInstance;
        }

        protected set
        {
            _nestedPrefabInstance = value;
        }
    }

    [SerializeField]
    protected GameObject _nestedPrefabInstance;

    public bool StartEnabled = true;

    protected virtual void Awake()
    {
        Expand();
    }

    public virtual void Expand()
    {
        if (Instance != null || Prefab == null)
        {
            return;
        }

        var parentrect = GetComponent<RectTransform>();

        Instance = GameObject.Instantiate(Prefab);
        
        // make the prefab my child            
        Instance.transform.SetParent(transform, false);
        
        // Without a RectTransform, the child is centred and takes this object's world rotation.
        // Under a UI parent, the prefab root must also carry a RectTransform, whose scale is reset
        // to one.
        if (parentrect == null)
        {
            Instance.transform.localPosition = Vector3.zero;
            Instance.transform.rotation = transform.rotation;
        }
        else
        {
            Instance.transform.localPosition = Vector3.zero;

            var childrect = Instance.GetComponent<RectTransform>();
            childrect.rotation = parentrect.rotation;
            childrect.localScale = Vector3.one;
        }

        Instance.SetActive(StartEnabled);
    }

    public virtual void Collapse()
    {
        GameObject.Destroy(Instance);
        // Clearing the field lets a later Expand spawn a fresh instance.
        _nestedPrefabInstance = null;
    }

}
}
