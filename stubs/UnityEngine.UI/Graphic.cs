// Stand-in for UnityEngine.UI.Graphic: the base of the UI's visible parts: color, material, raycastTarget, the
// mesh it builds (rebuilt on the frame loop after a change, through the object's mesh effects, into its
// CanvasRenderer), cross-fades of the CanvasRenderer's color that run over time on the frame loop, and the raycast
// test the GraphicRaycaster uses (inside the rect, and allowed by the CanvasGroups and masks above).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static readonly HashSet<Graphic> s_Dirty = new HashSet<Graphic>();
        static readonly List<ColorFade> s_Fades = new List<ColorFade>();

        static Graphic()
        {
            Engine.OnUpdate += StepFades;
            Engine.OnUpdate += RebuildDirty;
            Engine.OnReset += () => { s_Dirty.Clear(); s_Fades.Clear(); };
        }

        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        [System.NonSerialized] CanvasRenderer m_CanvasRenderer;
        static readonly VertexHelper s_VertexHelper = new VertexHelper();

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        /// <summary>Whether the GraphicRaycaster considers this graphic.</summary>
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        /// <summary>The material set on the graphic (null means the default UI material).</summary>
        public virtual Material material
        {
            get { return m_Material; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }
        public virtual Material materialForRendering { get { return material; } }
        public virtual Texture mainTexture { get { return null; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        /// <summary>The nearest enabled Canvas on this object or above it.</summary>
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    foreach (Canvas c in t.GetComponents<Canvas>())
                        if (c.isActiveAndEnabled) return c;
                return null;
            }
        }

        // ---- rebuilding ---------------------------------------------------------------------------

        public virtual void SetAllDirty() { SetVerticesDirty(); SetMaterialDirty(); SetLayoutDirty(); }
        public virtual void SetVerticesDirty() { s_Dirty.Add(this); }
        public virtual void SetMaterialDirty() { s_Dirty.Add(this); }
        public virtual void SetLayoutDirty() { }

        /// <summary>Rebuilds the meshes of the graphics that changed (each frame, and at Canvas.ForceUpdateCanvases).</summary>
        internal static void RebuildDirty()
        {
            if (s_Dirty.Count == 0) return;
            Graphic[] dirty = new Graphic[s_Dirty.Count];
            s_Dirty.CopyTo(dirty);
            foreach (Graphic g in dirty)
            {
                if (g == null) { s_Dirty.Remove(g); continue; }
                if (!g.isActiveAndEnabled) continue; // it rebuilds when enabled again
                s_Dirty.Remove(g);
                g.Rebuild(CanvasUpdate.PreRender);
            }
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update == CanvasUpdate.PreRender) UpdateGeometry();
        }

        /// <summary>Builds the mesh (OnPopulateMesh), lets the mesh effects change it, and hands it to the CanvasRenderer.</summary>
        protected virtual void UpdateGeometry()
        {
            VertexHelper vh = s_VertexHelper;
            vh.Clear();
            if (rectTransform != null && rectTransform.rect.width >= 0f && rectTransform.rect.height >= 0f) OnPopulateMesh(vh);
            foreach (Component c in GetComponents<Component>())
                if (c is IMeshModifier m && (!(c is Behaviour b) || b.isActiveAndEnabled)) m.ModifyMesh(vh);
            canvasRenderer.SetMesh(vh);
        }

        /// <summary>The plain mesh: the rect as one quad in the graphic's color.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            StopFade();
            if (m_CanvasRenderer != null) m_CanvasRenderer.Clear();
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            s_Dirty.Remove(this);
            StopFade();
            base.OnDestroy();
        }

        // ---- raycast ------------------------------------------------------------------------------

        /// <summary>Whether a raycast at the screen point may hit this graphic: the CanvasGroups above must block
        /// raycasts (up to one with ignoreParentGroups) and every other raycast filter above (a Mask) must accept the
        /// point; a nested canvas with overrideSorting ends the walk. The rect test is the raycaster's.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Canvas cv && cv.enabled && cv.overrideSorting) stop = true;
                    if (!(c is ICanvasRaycastFilter filter)) continue;
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is CanvasGroup group)
                    {
                        if (ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                        if (!group.IsRaycastLocationValid(sp, eventCamera)) return false;
                    }
                    else if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stop) break;
            }
            return true;
        }

        // ---- cross-fades --------------------------------------------------------------------------

        /// <summary>Fades the CanvasRenderer's color (rgb, alpha or both) to the target over the duration.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (canvasRenderer == null || (!useRGB && !useAlpha)) return;
            Color current = canvasRenderer.GetColor();
            if (current.Equals(targetColor)) { StopFade(); return; }
            StopFade();
            ColorFade fade = new ColorFade
            {
                graphic = this, from = current, to = targetColor, duration = duration,
                ignoreTimeScale = ignoreTimeScale, rgb = useRGB, alpha = useAlpha
            };
            if (duration <= 0f || !gameObject.activeInHierarchy) { fade.Apply(1f); return; }
            s_Fades.Add(fade);
        }

        /// <summary>Fades the CanvasRenderer's alpha to the target over the duration.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        void StopFade() { s_Fades.RemoveAll(f => f.graphic == this); }

        static void StepFades()
        {
            foreach (ColorFade f in s_Fades.ToArray())
            {
                if (f.graphic == null || !f.graphic.isActiveAndEnabled) { s_Fades.Remove(f); continue; }
                f.elapsed += f.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                float t = Mathf.Clamp01(f.elapsed / f.duration);
                f.Apply(t);
                if (t >= 1f) s_Fades.Remove(f);
            }
        }

        sealed class ColorFade
        {
            public Graphic graphic;
            public Color from, to;
            public float duration, elapsed;
            public bool ignoreTimeScale, rgb, alpha;

            public void Apply(float t)
            {
                Color c = Color.Lerp(from, to, t);
                Color result = from;
                if (rgb) { result.r = c.r; result.g = c.g; result.b = c.b; }
                if (alpha) result.a = c.a;
                graphic.canvasRenderer.SetColor(result);
            }
        }
    }
}
