// Stand-in for UnityEngine.Physics2D: the world's settings (gravity, layer collisions) and the point queries, in
// Unity's world units.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;

        /// <summary>Colliders read their transforms whenever they are tested, so there is nothing to bring up to
        /// date here.</summary>
        public static void SyncTransforms() { }

        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { PhysicsWorld2D.IgnoreLayers(layer1, layer2, ignore); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return PhysicsWorld2D.LayersIgnored(layer1, layer2); }

        /// <summary>Fills results with the colliders at the point that the filter takes; returns how many (at most
        /// results.Length).</summary>
        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (results == null) throw new ArgumentNullException(nameof(results));
            int n = 0;
            foreach (Collider2D c in At(point, contactFilter.Takes, AllLayers))
            {
                if (n >= results.Length) break;
                results[n++] = c;
            }
            return n;
        }

        internal static IEnumerable<Collider2D> At(Vector2 point, Func<Collider2D, bool> take, int layerMask)
        {
            return PhysicsWorld2D.Colliders()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && take(c) && c.ContainsPoint(point))
                .OrderBy(c => c.transform.position.z);
        }
    }
}
