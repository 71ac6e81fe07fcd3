// Stand-in for UnityEngine.CircleCollider2D: a circle of radius around offset, scaled by the larger of the
// transform's x and y scales.
using System;

namespace UnityEngine
{
    public sealed class CircleCollider2D : Collider2D
    {
        float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(World(Vector2.zero), m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }

        internal override float Inertia(float mass)
        {
            float r = WorldShape().Radius;
            return mass * r * r * 0.5f;
        }
    }
}
