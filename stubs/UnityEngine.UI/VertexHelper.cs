// Stand-in for UnityEngine.UI.VertexHelper and UIVertex: the mesh a Graphic builds (OnPopulateMesh) and mesh
// effects (BaseMeshEffect.ModifyMesh) change before it goes to the CanvasRenderer.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// VertexHelper keeps the mesh as one list of whole UIVertex structs plus a list of triangle
    /// indices, and a triangle stream here holds one vertex per index. Unlike Unity's VertexHelper,
    /// this stub has no FillMesh and no AddVert overloads for normals, tangents or extra UV
    /// channels.
    /// </summary>
    [Serializable]
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        public static UIVertex simpleVert
        {
            get
            {
                return new UIVertex
                {
                    position = Vector3.zero, normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f),
                    color = new Color32(255, 255, 255, 255)
                };
            }
        }
    }

    public class VertexHelper : IDisposable
    {
        internal readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        internal readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Vertices.Count; } }
        public int currentIndexCount { get { return m_Indices.Count; } }

        public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Vertices.Add(v);
        }
        public void AddVert(UIVertex v) { m_Vertices.Add(v); }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Four vertices as two triangles.</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        /// <summary>Replaces the mesh with a list of triangles, three vertices each.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            Clear();
            for (int i = 0; i < verts.Count; i++) { m_Vertices.Add(verts[i]); m_Indices.Add(i); }
        }

        /// <summary>The mesh as a list of triangles, three vertices each.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Vertices[i]);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }

        public void Dispose() { Clear(); }
    }
}
