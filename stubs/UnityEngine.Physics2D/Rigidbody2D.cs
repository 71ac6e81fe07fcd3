// Stand-in for UnityEngine.Rigidbody2D: a body moved by the physics step (see PhysicsWorld2D): a Dynamic body falls
// with Physics2D.gravity × gravityScale, takes forces, torque and damping and is pushed out of solid colliders;
// a Kinematic body moves only by its velocity and MovePosition/MoveRotation; a Static body stays. Its position and
// rotation are its transform's (world x, y and z angle).
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        RigidbodyType2D m_BodyType;
        float m_Mass = 1f;
        [NonSerialized] internal Vector2 m_Velocity;
        [NonSerialized] internal float m_AngularVelocity;
        [NonSerialized] internal Vector2 m_Force;
        [NonSerialized] internal float m_Torque;
        [NonSerialized] internal Vector2? m_MovePosition;
        [NonSerialized] internal float? m_MoveRotation;

        public Rigidbody2D() { PhysicsWorld2D.AddBody(this); }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static) { m_Velocity = Vector2.zero; m_AngularVelocity = 0f; }
            }
        }
        public bool isKinematic { get { return m_BodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public bool simulated { get; set; } = true;
        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(0.0001f, value); } }
        public float gravityScale { get; set; } = 1f;
        public float linearDamping { get; set; }
        public float angularDamping { get; set; } = 0.05f;

        public Vector2 linearVelocity
        {
            get { return m_Velocity; }
            set { if (m_BodyType != RigidbodyType2D.Static) m_Velocity = value; }
        }
        /// <summary>Degrees per second.</summary>
        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { if (m_BodyType != RigidbodyType2D.Static) m_AngularVelocity = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        /// <summary>Degrees about z.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { Vector3 e = transform.eulerAngles; transform.rotation = Quaternion.Euler(e.x, e.y, value); }
        }

        /// <summary>Moves the body to the position during the next physics step.</summary>
        public void MovePosition(Vector2 position) { m_MovePosition = position; }
        /// <summary>Turns the body to the angle (degrees) during the next physics step.</summary>
        public void MoveRotation(float angle) { m_MoveRotation = angle; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
            else m_Force += force;
        }

        /// <summary>Torque in world units; the impulse changes the angular velocity by torque / inertia (radians),
        /// the inertia coming from the body's colliders.</summary>
        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (m_BodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / PhysicsWorld2D.Inertia(this) * Mathf.Rad2Deg;
            else m_Torque += torque;
        }
    }
}
