// Stand-in for UnityEngine's rendering types: Sprite, Texture, Material, renderers, Camera and Rect/Bounds.
// Nothing is drawn; the values the code sets are kept.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public partial class Texture2D : Texture
    {
    }

    /// <summary>A named blank sprite.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Material source)
        {
            // Only the name is copied; Unity's copy constructor also takes the shader and every
            // property of the source.
            name = source.name;
        }

        public Material()
        {
        }
    }

    public class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }

        public void WarmUp()
        {
            isWarmedUp = true;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This is a plain field that stays true unless set; Unity computes isVisible from what
        /// cameras render and does not let code set it.
        /// </summary>
        public bool isVisible = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1;
        public float endWidth = 1;
        [SerializeField]
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            _positions[index] = position;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        /// <summary>
        /// This returns any camera found and ignores tags; Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class Collider : Component
    {
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    [Serializable]
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    [Serializable]
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            // The operation is finished at once; Unity's finishes in a later frame.
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        private static uint _tempAllocatorSize = 4 * 1024 * 1024;

        public static uint GetTempAllocatorSize() => _tempAllocatorSize;

        public static bool SetTempAllocatorRequestedSize(uint size)
        {
            _tempAllocatorSize = size;
            return true;
        }
    }
}
