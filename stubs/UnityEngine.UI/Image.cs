// Stand-in for UnityEngine.UI.Image: a sprite drawn in a rect, with the Simple/Sliced/Tiled/Filled types, the fill
// (amount, method, origin), preserveAspect and SetNativeSize (the sprite's pixel size at the canvas's 100 pixels
// per unit). Its mesh is the sprite's quad, kept to the sprite's aspect when asked, cut by a horizontal or
// vertical fill (radial fills keep the whole quad).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] Sprite m_Sprite;
        [System.NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type = Type.Simple;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] bool m_FillCenter = true;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        [SerializeField] float m_PixelsPerUnitMultiplier = 1f;
        /// <summary>
        /// The mesh code here never reads this; Unity draws the sprite's own tight mesh for a
        /// Simple image when it is set.
        /// </summary>
        [SerializeField] bool m_UseSpriteMesh;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value)) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }
        /// <summary>A sprite shown instead of sprite while set (Selectable's sprite swap uses it).</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set
            {
                if (ReferenceEquals(m_OverrideSprite, value)) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }
        Sprite activeSprite { get { return overrideSprite; } }

        public Type type { get { return m_Type; } set { if (m_Type != value) { m_Type = value; SetVerticesDirty(); } } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { if (m_PreserveAspect != value) { m_PreserveAspect = value; SetVerticesDirty(); } } }
        public bool fillCenter { get { return m_FillCenter; } set { if (m_FillCenter != value) { m_FillCenter = value; SetVerticesDirty(); } } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { if (m_FillMethod != value) { m_FillMethod = value; m_FillOrigin = 0; SetVerticesDirty(); } } }
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }
        public bool fillClockwise { get { return m_FillClockwise; } set { if (m_FillClockwise != value) { m_FillClockwise = value; SetVerticesDirty(); } } }
        public int fillOrigin { get { return m_FillOrigin; } set { if (m_FillOrigin != value) { m_FillOrigin = value; SetVerticesDirty(); } } }
        public float pixelsPerUnitMultiplier { get { return m_PixelsPerUnitMultiplier; } set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); } }
        public bool useSpriteMesh { get { return m_UseSpriteMesh; } set { m_UseSpriteMesh = value; SetVerticesDirty(); } }

        /// <summary>
        /// With no sprite this gives null; Unity falls back to the material's main texture, or to a
        /// white texture, so the graphic still draws.
        /// </summary>
        public override Texture mainTexture { get { return activeSprite != null ? activeSprite.texture : null; } }

        /// <summary>Sprite pixels per UI unit: the sprite's pixelsPerUnit over the canvas's referencePixelsPerUnit.</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePpu = activeSprite != null ? activeSprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                float reference = c != null ? c.referencePixelsPerUnit : 100f;
                return spritePpu / reference;
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size (scaled by pixelsPerUnit).</summary>
        public override void SetNativeSize()
        {
            Sprite s = activeSprite;
            if (s == null) return;
            float ppu = pixelsPerUnit;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width / ppu, s.rect.height / ppu);
            SetAllDirty();
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            if (activeSprite == null) { base.OnPopulateMesh(vh); return; }
            Rect r = rectTransform.rect;
            if (m_PreserveAspect && (m_Type == Type.Simple || m_Type == Type.Filled)) r = FitAspect(r, activeSprite.rect.size);
            // The UVs span the whole texture, while Unity takes the sprite's own UV rect, so a
            // sprite packed as part of a larger texture or atlas shows the whole texture here.
            float u0 = 0f, v0 = 0f, u1 = 1f, v1 = 1f;
            if (m_Type == Type.Filled && m_FillMethod == FillMethod.Horizontal)
            {
                if (m_FillOrigin == (int)OriginHorizontal.Left) { r.xMax = r.xMin + r.width * m_FillAmount; u1 = m_FillAmount; }
                else { r.xMin = r.xMax - r.width * m_FillAmount; u0 = 1f - m_FillAmount; }
            }
            else if (m_Type == Type.Filled && m_FillMethod == FillMethod.Vertical)
            {
                if (m_FillOrigin == (int)OriginVertical.Bottom) { r.yMax = r.yMin + r.height * m_FillAmount; v1 = m_FillAmount; }
                else { r.yMin = r.yMax - r.height * m_FillAmount; v0 = 1f - m_FillAmount; }
            }
            vh.Clear();
            if (m_Type == Type.Filled && m_FillAmount <= 0f) return;
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(u0, v0));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(u0, v1));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(u1, v1));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(u1, v0));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>The largest rect of the sprite's aspect inside r, placed by the pivot.</summary>
        Rect FitAspect(Rect r, Vector2 size)
        {
            if (size.x <= 0f || size.y <= 0f || r.width <= 0f || r.height <= 0f) return r;
            float spriteRatio = size.x / size.y, rectRatio = r.width / r.height;
            Vector2 pivot = rectTransform.pivot;
            if (spriteRatio > rectRatio)
            {
                float h = r.width / spriteRatio;
                r.y += (r.height - h) * pivot.y;
                r.height = h;
            }
            else
            {
                float w = r.height * spriteRatio;
                r.x += (r.width - w) * pivot.x;
                r.width = w;
            }
            return r;
        }
    }
}
