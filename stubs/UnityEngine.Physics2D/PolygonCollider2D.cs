// Stand-in for UnityEngine.PolygonCollider2D: an outline of points (local, around offset). Contacts test its
// bounds; point queries and ClosestPoint use the true outline (which may be concave).
using System;

namespace UnityEngine
{
    public sealed class PolygonCollider2D : Collider2D
    {
        Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        /// <summary>Get hands out a copy, as in Unity.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        Vector2[] WorldPoints()
        {
            Vector2[] w = new Vector2[m_Points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = World(m_Points[i]);
            return w;
        }

        internal override Shape2D WorldShape() { return Shape2D.FromBox(Shape2D.Polygon(WorldPoints()).Box); }

        internal override bool ContainsPoint(Vector2 p)
        {
            Vector2[] w = WorldPoints();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
                if ((w[i].y > p.y) != (w[j].y > p.y) && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            return inside;
        }

        internal override Vector2 ClosestPointOf(Vector2 position)
        {
            return ContainsPoint(position) ? position : Shape2D.ClosestOnOutline(WorldPoints(), position);
        }
    }
}
