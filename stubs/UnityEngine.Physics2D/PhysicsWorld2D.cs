// The stand-in engine's 2D physics step (not a Unity API), run at each fixed step: moves the bodies (gravity,
// forces, damping, velocity, MovePosition), pushes dynamic bodies out of solid colliders, then finds the touching
// pairs and sends OnTriggerEnter2D/Stay2D/Exit2D and OnCollisionEnter2D/Stay2D/Exit2D as Unity does: only where a
// Rigidbody2D (not Static) is on one side, a trigger if either collider is one, a collision only with a Dynamic body;
// to the scripts of both colliders' objects (and of their bodies' objects). A collider that is disabled, deactivated
// or destroyed ends its contacts at once (Exit is sent to the sides still active).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class PhysicsWorld2D
    {
        const float TriggerEpsilon = 1e-4f;
        const float ContactOffset = 0.01f; // Unity's default contact offset
        const int Iterations = 4;

        sealed class Contact
        {
            public Collider2D A, B;
            public bool Trigger;
        }

        static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
        static readonly bool[,] s_Ignore = new bool[32, 32];
        static bool s_Hooked;

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.OnFixedStep += Step;
            Engine.OnReset += () => { s_Colliders.Clear(); s_Contacts.Clear(); s_Bodies.RemoveAll(b => b.m_Destroyed); };
        }

        internal static void AddBody(Rigidbody2D b) { Hook(); s_Bodies.Add(b); }
        internal static void AddCollider(Collider2D c) { Hook(); if (!s_Colliders.Contains(c)) s_Colliders.Add(c); }

        internal static void RemoveCollider(Collider2D c)
        {
            if (!s_Colliders.Remove(c)) return;
            foreach (KeyValuePair<long, Contact> kv in s_Contacts.Where(kv => kv.Value.A == (object)c || kv.Value.B == (object)c).ToList())
            {
                s_Contacts.Remove(kv.Key);
                SendPair(kv.Value, kv.Value.Trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
        }

        internal static void IgnoreLayers(int a, int b, bool ignore) { s_Ignore[a, b] = s_Ignore[b, a] = ignore; }
        internal static bool LayersIgnored(int a, int b) { return s_Ignore[a & 31, b & 31]; }

        /// <summary>The colliders in the world: enabled, on active objects, not on a body that is switched off.</summary>
        internal static IEnumerable<Collider2D> Colliders()
        {
            foreach (Collider2D c in s_Colliders.ToArray())
            {
                if (c.m_Destroyed || !c.isActiveAndEnabled) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                yield return c;
            }
        }

        internal static float Inertia(Rigidbody2D body)
        {
            float sum = 0f;
            foreach (Collider2D c in Colliders())
                if (c.attachedRigidbody == body) sum += c.Inertia(body.mass);
            return sum > 1e-6f ? sum : body.mass;
        }

        // ---- the step --------------------------------------------------------------------------

        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D b in s_Bodies.ToArray())
                if (b.simulated && b.gameObject.activeInHierarchy) Integrate(b, dt);

            List<Collider2D> colliders = Colliders().ToList();
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Resolve(colliders, bodies);
            Detect(colliders, bodies);
        }

        static void Integrate(Rigidbody2D b, float dt)
        {
            if (b.bodyType == RigidbodyType2D.Static) { b.m_MovePosition = null; b.m_MoveRotation = null; return; }
            bool dynamic = b.bodyType == RigidbodyType2D.Dynamic;
            if (b.m_MovePosition.HasValue) { b.position = b.m_MovePosition.Value; b.m_MovePosition = null; }
            else
            {
                if (dynamic)
                {
                    b.m_Velocity += (Physics2D.gravity * b.gravityScale + b.m_Force / b.mass) * dt;
                    b.m_Velocity *= 1f / (1f + dt * b.linearDamping);
                }
                if (b.m_Velocity != Vector2.zero) b.position += b.m_Velocity * dt;
            }
            if (b.m_MoveRotation.HasValue) { b.rotation = b.m_MoveRotation.Value; b.m_MoveRotation = null; }
            else
            {
                if (dynamic)
                {
                    if (b.m_Torque != 0f) b.m_AngularVelocity += b.m_Torque / Inertia(b) * Mathf.Rad2Deg * dt;
                    b.m_AngularVelocity *= 1f / (1f + dt * b.angularDamping);
                }
                if (b.m_AngularVelocity != 0f) b.rotation += b.m_AngularVelocity * dt;
            }
            b.m_Force = Vector2.zero;
            b.m_Torque = 0f;
        }

        static bool Interacts(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
        {
            if (ra == rb && ra != null) return false;
            bool movingA = ra != null && ra.bodyType != RigidbodyType2D.Static, movingB = rb != null && rb.bodyType != RigidbodyType2D.Static;
            if (!movingA && !movingB) return false;
            return !s_Ignore[a.gameObject.layer & 31, b.gameObject.layer & 31];
        }

        static bool IsDynamic(Rigidbody2D r) { return r != null && r.bodyType == RigidbodyType2D.Dynamic; }

        /// <summary>Pushes dynamic bodies out of the solid colliders they sink into and takes away the speed with
        /// which they were closing (no bounce).</summary>
        static void Resolve(List<Collider2D> cs, Rigidbody2D[] rbs)
        {
            if (!rbs.Any(IsDynamic)) return;
            for (int it = 0; it < Iterations; it++)
            {
                bool moved = false;
                Shape2D[] shapes = cs.Select(c => c.WorldShape()).ToArray();
                for (int i = 0; i < cs.Count; i++)
                    for (int j = i + 1; j < cs.Count; j++)
                    {
                        Rigidbody2D ra = rbs[i], rb = rbs[j];
                        if (!IsDynamic(ra) && !IsDynamic(rb)) continue;
                        if (cs[i].isTrigger || cs[j].isTrigger || !Interacts(cs[i], cs[j], ra, rb)) continue;
                        // Overlaps are found and removed only at the end of each step, whatever
                        // collision detection mode a body has. A fast body can pass through a thin
                        // collider between steps here, where Unity's continuous mode would stop
                        // it.
                        if (!shapes[i].Box.Overlaps(shapes[j].Box)) continue;
                        float depth = Shape2D.Overlap(shapes[i], shapes[j], out Vector2 n);
                        if (depth <= 0f) continue;
                        float ia = IsDynamic(ra) ? 1f / ra.mass : 0f, ib = IsDynamic(rb) ? 1f / rb.mass : 0f, total = ia + ib;
                        if (ia > 0f) ra.position -= n * (depth * ia / total);
                        if (ib > 0f) rb.position += n * (depth * ib / total);
                        Vector2 va = ra != null ? ra.m_Velocity : Vector2.zero, vb = rb != null ? rb.m_Velocity : Vector2.zero;
                        // Only the part of the relative speed along the normal is removed. The
                        // sliding speed is kept whole, nothing bounces and a contact never adds
                        // spin. Unity's solver instead applies friction (0.4 when no material is
                        // set), material bounciness and contact torque.
                        float closing = Vector2.Dot(vb - va, n);
                        if (closing < 0f)
                        {
                            float j0 = -closing / total;
                            if (ia > 0f) ra.m_Velocity -= n * (j0 * ia);
                            if (ib > 0f) rb.m_Velocity += n * (j0 * ib);
                        }
                        moved = true;
                        shapes[i] = cs[i].WorldShape();
                        shapes[j] = cs[j].WorldShape();
                    }
                if (!moved) return;
            }
        }

        static void Detect(List<Collider2D> cs, Rigidbody2D[] rbs)
        {
            Shape2D[] shapes = cs.Select(c => c.WorldShape()).ToArray();
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (!Interacts(a, b, rbs[i], rbs[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !IsDynamic(rbs[i]) && !IsDynamic(rbs[j])) continue;
                    Rect ba = shapes[i].Box, bb = shapes[j].Box;
                    float pad = trigger ? 0f : ContactOffset;
                    if (ba.xMin > bb.xMax + pad || bb.xMin > ba.xMax + pad || ba.yMin > bb.yMax + pad || bb.yMin > ba.yMax + pad) continue;
                    float depth = Shape2D.Overlap(shapes[i], shapes[j], out _);
                    if (trigger ? depth <= TriggerEpsilon : depth < -ContactOffset) continue;
                    now[Key(a, b)] = new Contact { A = a, B = b, Trigger = trigger };
                }

            List<Contact> exits = new List<Contact>(), enters = new List<Contact>(), stays = new List<Contact>();
            foreach (KeyValuePair<long, Contact> kv in s_Contacts)
            {
                if (!now.TryGetValue(kv.Key, out Contact c)) exits.Add(kv.Value);
                else if (c.Trigger != kv.Value.Trigger) { exits.Add(kv.Value); enters.Add(c); }
                else stays.Add(c);
            }
            foreach (KeyValuePair<long, Contact> kv in now)
                if (!s_Contacts.ContainsKey(kv.Key)) enters.Add(kv.Value);

            s_Contacts.Clear();
            foreach (KeyValuePair<long, Contact> kv in now) s_Contacts[kv.Key] = kv.Value;

            foreach (Contact c in exits) SendPair(c, c.Trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            foreach (Contact c in enters) if (Current(c)) SendPair(c, c.Trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
            // Stay goes to every ongoing pair at every step, because this step has no sleeping.
            // Unity stops sending it once the bodies have fallen asleep.
            foreach (Contact c in stays) if (Current(c)) SendPair(c, c.Trigger ? "OnTriggerStay2D" : "OnCollisionStay2D");
        }

        /// <summary>Still a contact (a script may have ended it while the messages went out).</summary>
        static bool Current(Contact c) { return s_Contacts.TryGetValue(Key(c.A, c.B), out Contact k) && k == c; }

        static long Key(Collider2D a, Collider2D b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
        }

        // ---- messages --------------------------------------------------------------------------

        static void SendPair(Contact c, string message)
        {
            Send(c.A, c.B, message, c.Trigger);
            Send(c.B, c.A, message, c.Trigger);
        }

        /// <summary>Tells the side of `self` about `other`: the scripts on self's object and on its body's object.</summary>
        static void Send(Collider2D self, Collider2D other, string message, bool trigger)
        {
            if (self.m_GameObject == null || self.m_GameObject.m_Destroyed) return;
            Rigidbody2D selfBody = self.attachedRigidbody;
            object arg = other;
            if (!trigger)
                arg = new Collision2D { collider = other, otherCollider = self, rigidbody = other.m_Destroyed ? null : other.attachedRigidbody, otherRigidbody = selfBody };
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            if (selfBody != null && selfBody.gameObject != self.gameObject) targets.Add(selfBody.gameObject);
            foreach (GameObject g in targets)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component comp in g.m_Components.ToArray())
                    if (comp is MonoBehaviour && !comp.m_Destroyed && g.activeInHierarchy) Engine.CallMessage(comp, message, arg);
            }
        }
    }
}
