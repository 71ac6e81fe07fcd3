// Stand-in for UnityEngine.LineRenderer: the line's points and colour gradient (drawing is not done).
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        Gradient m_Gradient = new Gradient();

        public bool useWorldSpace { get; set; } = true;

        /// <summary>Growing keeps the points so far (new ones at zero); shrinking drops the last ones.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                if (value < 0) value = 0;
                Vector3[] p = m_Positions;
                Array.Resize(ref p, value);
                m_Positions = p;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
            return m_Positions[index];
        }

        /// <summary>Get hands out a copy and set stores a copy, as Unity does.</summary>
        public Gradient colorGradient
        {
            get { return m_Gradient.Copy(); }
            set { m_Gradient = value == null ? new Gradient() : value.Copy(); }
        }
    }
}
