/*
 * Moves this object along x by a fraction of its parent's position for parallax, and snaps every
 * registered background transform to the same x. The position is set once in Start and again in
 * every LateUpdate, after the frame's Update calls.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class ParallaxSpeedTarget : MonoBehaviour 
{
    public float SpeedTarget;

    private Transform Transform;
    public Transform Parent;

    public Vector3 CameraPosition;

    Vector3 Offset;

    List<Transform> _backgrounds = new List<Transform>();

    private void Awake()
    {
        Transform = transform;
        Parent = transform.parent;
        Offset = Transform.localPosition;
    }

    private void Start()
    {
        var pos = Transform.position;
        CameraPosition = Parent.position;
        // x = Offset.x + parent x * (1 - SpeedTarget): with SpeedTarget 0.25 and parent x 100 this
        // gives Offset.x + 75. SpeedTarget 1 holds the object at Offset.x in world space, and 0
        // makes it follow the parent fully.
        pos.x = Offset.x + Parent.position.x * (1f - SpeedTarget);
        Transform.position = pos;

        for (int i = 0; i < _backgrounds.Count; i++)
        {
            var bkg = _backgrounds[i];
            var pox = bkg.position;
            pox.x = Transform.position.x;
            bkg.position = pox;
        }
    }

    void LateUpdate ()
    {
        var pos = Transform.position;
        CameraPosition = Parent.position;
        pos.x = Offset.x + Parent.position.x * (1f - SpeedTarget);
        Transform.position = pos;

        for(int i=0; i < _backgrounds.Count; i++)
        {
            var bkg = _backgrounds[i];
            var pox = bkg.position;
            pox.x = Transform.position.x;
            bkg.position = pox;
        }
    }

    /// <summary>
    /// Only x is copied to registered transforms; their y and z are left as they are.
    /// </summary>
    internal void Register(Transform backgroundsParent)
    {
        _backgrounds.Add(backgroundsParent);
    }
}
