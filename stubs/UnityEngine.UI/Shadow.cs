// Stand-in for UnityEngine.UI.Shadow: a mesh effect that draws a copy of the graphic's triangles behind it,
// offset by effectDistance and tinted effectColor.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Puts an offset, tinted copy of every triangle ahead of the originals so that it draws behind
    /// them; unlike Unity, this stub does not clamp effectDistance to ±600.
    /// </summary>
    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }
        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set { m_UseGraphicAlpha = value; if (graphic != null) graphic.SetVerticesDirty(); }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            List<UIVertex> stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            List<UIVertex> result = new List<UIVertex>(stream.Count * 2);
            foreach (UIVertex v in stream)
            {
                UIVertex s = v;
                s.position = v.position + new Vector3(m_EffectDistance.x, m_EffectDistance.y, 0f);
                Color32 c = m_EffectColor;
                if (m_UseGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
                s.color = c;
                result.Add(s);
            }
            result.AddRange(stream);
            vh.AddUIVertexTriangleStream(result);
        }
    }
}
