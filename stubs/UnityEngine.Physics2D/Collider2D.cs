// Stand-in for UnityEngine.Collider2D: the base of the 2D colliders. Its shape is in world space from the transform
// (position, rotation, lossy scale, offset), on plain objects and UI objects alike; enabled colliders on active
// objects take part in the physics step (see PhysicsWorld2D) and in the queries of Physics2D.
using System;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour, IEngineBehaviour
    {
        bool m_IsTrigger;
        Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

        /// <summary>The Rigidbody2D on this object or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The world box around the collider; empty when the collider is disabled or inactive, as in Unity.</summary>
        public Bounds bounds
        {
            get
            {
                if (!isActiveAndEnabled) return new Bounds();
                Rect r = WorldShape().Box;
                return new Bounds(new Vector3(r.center.x, r.center.y, transform.position.z), new Vector3(r.width, r.height, 0f));
            }
        }

        /// <summary>The point itself when it is inside the collider, else the nearest point on its outline.</summary>
        public Vector2 ClosestPoint(Vector2 position) { return ClosestPointOf(position); }

        /// <summary>The shape the physics step tests for contacts.</summary>
        internal abstract Shape2D WorldShape();
        /// <summary>Point queries (the true outline where it differs from WorldShape).</summary>
        internal virtual bool ContainsPoint(Vector2 p) { return WorldShape().Contains(p); }
        internal virtual Vector2 ClosestPointOf(Vector2 p) { return WorldShape().ClosestPoint(p); }

        /// <summary>Rotational inertia of this collider for a body of that mass, about its own centre.</summary>
        internal virtual float Inertia(float mass)
        {
            Rect r = WorldShape().Box;
            return mass * (r.width * r.width + r.height * r.height) / 12f;
        }

        internal Vector2 World(Vector2 local) { return transform.TransformPoint(local + m_Offset); }

        internal Shape2D WorldBox(Vector2 size)
        {
            Vector2 h = size * 0.5f;
            return Shape2D.Polygon(new[] { World(new Vector2(-h.x, -h.y)), World(new Vector2(h.x, -h.y)), World(new Vector2(h.x, h.y)), World(new Vector2(-h.x, h.y)) });
        }

        void IEngineBehaviour.OnEngineEnable() { PhysicsWorld2D.AddCollider(this); }
        void IEngineBehaviour.OnEngineDisable() { PhysicsWorld2D.RemoveCollider(this); }
        void IEngineBehaviour.OnEngineDestroy() { PhysicsWorld2D.RemoveCollider(this); }
    }
}
