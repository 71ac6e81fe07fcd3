// Stand-in for UnityEngine.CanvasRenderer: what a Graphic hands to the canvas: the tint and alpha that
// cross-fades and Selectable transitions drive (multiplied with the graphic's own color), and the built mesh.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        [System.NonSerialized] Color m_Color = Color.white;
        [System.NonSerialized] internal readonly List<UI.UIVertex> m_Vertices = new List<UI.UIVertex>();
        [System.NonSerialized] internal readonly List<int> m_Indices = new List<int>();

        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        /// <summary>Vertices of the last built mesh.</summary>
        public int vertexCount { get { return m_Vertices.Count; } }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetAlpha() { return m_Color.a; }

        /// <summary>This renderer's alpha times the alphas of the enabled CanvasGroups above it.</summary>
        public float GetInheritedAlpha()
        {
            float a = m_Color.a;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    a *= g.alpha;
                    stop |= g.ignoreParentGroups;
                }
                if (stop) break;
            }
            return a;
        }

        public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }

        internal void SetMesh(UI.VertexHelper vh)
        {
            Clear();
            m_Vertices.AddRange(vh.m_Vertices);
            m_Indices.AddRange(vh.m_Indices);
        }
    }
}
