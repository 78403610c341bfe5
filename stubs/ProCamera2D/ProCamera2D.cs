// Stand-in for ProCamera2D: keeps its camera targets and reports its position and screen size. Nothing
// is rendered; the camera moves to the average of its targets each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1;
        public float TargetInfluenceV = 1;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance { get; private set; }

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public Vector2 ScreenSizeInWorldCoordinates = new Vector2(23f, 13f);

        public Vector3 CameraPosition => transform.position;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void AddCameraTargets(params Transform[] targetsTransforms)
        {
            foreach (var t in targetsTransforms)
            {
                AddCameraTarget(t);
            }
        }

        public void RemoveAllCameraTargets(float duration = 0)
        {
            CameraTargets.Clear();
        }

        /// <summary>
        /// The plain mean of target positions ignores influences and offsets and jumps at once, and
        /// the duration arguments are ignored; ProCamera2D weighs targets by influence, adds
        /// offsets and follows with smoothing.
        /// </summary>
        private void LateUpdate()
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == null);
            if (CameraTargets.Count == 0)
            {
                return;
            }
            var sum = Vector3.zero;
            foreach (var t in CameraTargets)
            {
                sum += t.TargetTransform.position;
            }
            var p = sum / CameraTargets.Count;
            transform.position = new Vector3(p.x, p.y, transform.position.z);
        }
    }
}
