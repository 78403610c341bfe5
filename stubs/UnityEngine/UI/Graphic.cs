// Stand-in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image, Mask, Canvas and the
// mesh-effect and registry internals the game's own graphics override and call, and Selectable/Button with
// explicit navigation. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasRenderer : Component
    {
        public bool cull;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The rect comes from sizeDelta and pivot alone, as if both anchors met at one point;
        /// Unity also adds the anchors' spread across the parent's rect.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public partial class Texture2D
    {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "white" };
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
    }

    public class Graphic : UIBehaviour, ICanvasElement
    {
        protected static Texture2D s_WhiteTexture;
        [SerializeField]
        protected Color m_Color = Color.white;
        [SerializeField]
        protected Material m_Material;
        [System.NonSerialized]
        protected UnityAction m_OnDirtyLayoutCallback;
        [System.NonSerialized]
        protected UnityAction m_OnDirtyVertsCallback;
        [System.NonSerialized]
        protected UnityAction m_OnDirtyMaterialCallback;
        private Canvas _canvas;
        private CanvasRenderer _canvasRenderer;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; SetVerticesDirty(); }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; SetMaterialDirty(); }
        }

        /// <summary>
        /// The canvas is cached once found and never cleared, even after reparenting; Unity looks
        /// it up again when the hierarchy changes.
        /// </summary>
        public Canvas canvas => _canvas != null ? _canvas : (_canvas = GetComponentInParent<Canvas>());

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (_canvasRenderer == null)
                {
                    _canvasRenderer = GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
                }
                return _canvasRenderer;
            }
        }

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>How many times the geometry was rebuilt (the stand-in's trace of UpdateGeometry).</summary>
        public int geometryUpdates { get; private set; }

        protected override void OnEnable()
        {
            GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetVerticesDirty()
        {
            // There is no IsActive check here, so a disabled graphic is still queued; Unity's
            // SetVerticesDirty and SetMaterialDirty return early for inactive graphics.
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            m_OnDirtyVertsCallback?.Invoke();
        }

        public virtual void SetMaterialDirty()
        {
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
            m_OnDirtyMaterialCallback?.Invoke();
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            // Geometry and material are both rebuilt whichever one was marked dirty; Unity
            // rebuilds only the dirty parts.
            if (update == CanvasUpdate.PreRender)
            {
                UpdateGeometry();
                UpdateMaterial();
            }
        }

        protected virtual void UpdateGeometry()
        {
            geometryUpdates++;
            // Mesh modifiers receive an empty helper, because no quad is generated from the rect
            // as Unity's OnPopulateMesh does.
            var vh = new VertexHelper();
            foreach (var modifier in GetComponents<IMeshModifier>())
            {
                modifier.ModifyMesh(vh);
            }
        }

        protected virtual void UpdateMaterial()
        {
        }
    }

    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    public class MaskableGraphic : Graphic, IMaterialModifier
    {
        [System.NonSerialized]
        protected bool m_ShouldRecalculateStencil = true;
        [System.NonSerialized]
        protected int m_StencilValue;
        [System.NonSerialized]
        protected Material m_MaskMaterial;
        public bool maskable = true;

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            // The base material is returned unchanged; Unity swaps in a stencil material when the
            // graphic sits under a mask.
            return baseMaterial;
        }

        public virtual void RecalculateClipping()
        {
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";
        public Font font;
        public TextAnchor alignment;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                // Setting null when the text is already empty still marks the vertices dirty,
                // which Unity skips; no layout rebuild is requested either.
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value ?? "";
                SetVerticesDirty();
            }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            // The graphic is marked dirty even when the same sprite is set again; Unity skips an
            // unchanged sprite.
            set { m_Sprite = value; SetAllDirty(); }
        }
    }

    public class Mask : UIBehaviour
    {
    }

    public static class GraphicRegistry
    {
        private static readonly Dictionary<Canvas, List<Graphic>> _graphics = new Dictionary<Canvas, List<Graphic>>();

        public static void RegisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            if (c == null)
            {
                return;
            }
            if (!_graphics.TryGetValue(c, out var list))
            {
                _graphics[c] = list = new List<Graphic>();
            }
            if (!list.Contains(graphic))
            {
                list.Add(graphic);
            }
        }

        public static void UnregisterGraphicForCanvas(Canvas c, Graphic graphic)
        {
            if (c != null && _graphics.TryGetValue(c, out var list))
            {
                list.Remove(graphic);
            }
        }
    }

    /// <summary>Elements queued for a rebuild; each frame PerformUpdate runs Rebuild(PreRender) on each live one, as the canvas does before drawing.</summary>
    public static class CanvasUpdateRegistry
    {
        private static readonly List<ICanvasElement> _queue = new List<ICanvasElement>();

        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (!_queue.Contains(element))
            {
                _queue.Add(element);
            }
        }

        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            _queue.Remove(element);
        }

        public static void PerformUpdate()
        {
            var list = _queue.ToArray();
            _queue.Clear();
            foreach (var e in list)
            {
                if (e is Object o && o == null)
                {
                    continue;
                }
                e.Rebuild(CanvasUpdate.PreRender);
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }

    public static class FontUpdateTracker
    {
        public static void UntrackText(Text t)
        {
        }
    }

    public static class MaskUtilities
    {
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Transform found = null;
            for (var t = start; t != null; t = t.parent)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    found = t;
                }
            }
            return found;
        }

        /// <summary>The number of active Masks between the transform and the stop transform.</summary>
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var mask = t.GetComponent<Mask>();
                if (mask != null && mask.IsActive())
                {
                    depth++;
                }
                if (t == stopAfter)
                {
                    break;
                }
            }
            return depth;
        }

        public static void NotifyStencilStateChanged(Component mask)
        {
            foreach (var g in mask.GetComponentsInChildren<MaskableGraphic>())
            {
                g.RecalculateClipping();
            }
        }
    }

    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null)
            {
                return null;
            }
            // Each call makes a new material named after the stencil settings; Unity shares one
            // cached material per setting and counts its users, which Remove releases.
            return new Material(baseMat) { name = "Stencil Id:" + stencilID + ", Op:" + operation + ", Comp:" + compareFunction + ", RM:" + readMask + ", " + baseMat.name };
        }

        public static void Remove(Material customMat)
        {
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _stream = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_stream);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            _stream.AddRange(verts);
        }

        public void Clear()
        {
            _stream.Clear();
        }
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper vh);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        private Graphic _graphic;

        protected Graphic graphic => _graphic != null ? _graphic : (_graphic = GetComponent<Graphic>());

        protected override void OnEnable()
        {
            graphic?.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            graphic?.SetVerticesDirty();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public override void ModifyMesh(VertexHelper vh)
        {
        }
    }

    public class Outline : Shadow
    {
    }

    /// <summary>Explicit navigation only: Unity's automatic modes search by layout, which is not simulated.</summary>
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Navigation navigation;

        public Selectable FindSelectableOnLeft() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : null;

        public Selectable FindSelectableOnRight() => navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : null;

        public virtual void Select()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
