// The stand-in engine's 2D geometry (not a Unity API): a collider's world shape (a circle or a convex polygon), the
// separating-axis overlap test with its push-out normal and depth, point tests, and closest points.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        public bool IsCircle;
        public Vector2 Center;
        public float Radius;
        public Vector2[] Points; // convex polygon, counter-clockwise
        public Rect Box;

        public static Shape2D Circle(Vector2 center, float radius)
        {
            radius = Math.Abs(radius);
            return new Shape2D { IsCircle = true, Center = center, Radius = radius, Box = new Rect(center.x - radius, center.y - radius, radius * 2f, radius * 2f) };
        }

        /// <summary>
        /// Contains and Overlap test only edge sides and edge normals, so a concave outline acts as
        /// if it were convex. Unity's polygon colliders instead split a concave outline into convex
        /// pieces.
        /// </summary>
        public static Shape2D Polygon(Vector2[] points)
        {
            if (Area(points) < 0f) Array.Reverse(points);
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            Vector2 sum = Vector2.zero;
            foreach (Vector2 p in points)
            {
                minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
                sum += p;
            }
            if (points.Length == 0) minX = minY = maxX = maxY = 0f;
            return new Shape2D { Points = points, Center = points.Length > 0 ? sum / points.Length : Vector2.zero, Box = new Rect(minX, minY, maxX - minX, maxY - minY) };
        }

        public static Shape2D FromBox(Rect r)
        {
            return Polygon(new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMax, r.yMin), new Vector2(r.xMax, r.yMax), new Vector2(r.xMin, r.yMax) });
        }

        static float Area(IList<Vector2> p)
        {
            float a = 0f;
            for (int i = 0; i < p.Count; i++) { Vector2 u = p[i], v = p[(i + 1) % p.Count]; a += u.x * v.y - v.x * u.y; }
            return a * 0.5f;
        }

        public bool Contains(Vector2 q)
        {
            if (IsCircle) return (q - Center).sqrMagnitude <= Radius * Radius;
            if (Points.Length < 3) return Box.xMin <= q.x && q.x <= Box.xMax && Box.yMin <= q.y && q.y <= Box.yMax;
            for (int i = 0; i < Points.Length; i++)
            {
                Vector2 a = Points[i], b = Points[(i + 1) % Points.Length];
                if ((b.x - a.x) * (q.y - a.y) - (b.y - a.y) * (q.x - a.x) < 0f) return false;
            }
            return true;
        }

        /// <summary>The point itself when inside, else the nearest point of the outline.</summary>
        public Vector2 ClosestPoint(Vector2 q)
        {
            if (Contains(q)) return q;
            if (IsCircle) return Center + (q - Center).normalized * Radius;
            return ClosestOnOutline(Points, q);
        }

        public static Vector2 ClosestOnOutline(Vector2[] pts, Vector2 q)
        {
            if (pts.Length == 0) return q;
            Vector2 best = pts[0];
            float bestD = float.MaxValue;
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 a = pts[i], b = pts[(i + 1) % pts.Length], ab = b - a;
                float len2 = ab.sqrMagnitude;
                float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(q - a, ab) / len2) : 0f;
                Vector2 c = a + ab * t;
                float d = (q - c).sqrMagnitude;
                if (d < bestD) { bestD = d; best = c; }
            }
            return best;
        }

        /// <summary>Separating-axis test. Returns the smallest overlap along the axes (negative: apart by about that
        /// much) and the normal pointing from a towards b along which to push them apart.</summary>
        public static float Overlap(Shape2D a, Shape2D b, out Vector2 normal)
        {
            normal = Vector2.up;
            if (a.IsCircle && b.IsCircle)
            {
                Vector2 d = b.Center - a.Center;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                return a.Radius + b.Radius - dist;
            }
            float best = float.MaxValue;
            List<Vector2> axes = new List<Vector2>();
            if (!a.IsCircle) AddEdgeNormals(a.Points, axes);
            if (!b.IsCircle) AddEdgeNormals(b.Points, axes);
            if (a.IsCircle || b.IsCircle)
            {
                Shape2D circle = a.IsCircle ? a : b, poly = a.IsCircle ? b : a;
                Vector2 c = ClosestOnOutline(poly.Points, circle.Center) - circle.Center;
                if (c.sqrMagnitude > 1e-12f) axes.Add(c.normalized);
            }
            if (axes.Count == 0) axes.Add(Vector2.up);
            foreach (Vector2 axis in axes)
            {
                a.Project(axis, out float amin, out float amax);
                b.Project(axis, out float bmin, out float bmax);
                float o = Math.Min(amax, bmax) - Math.Max(amin, bmin);
                if (o < best) { best = o; normal = axis; }
            }
            if (Vector2.Dot(b.Center - a.Center, normal) < 0f) normal = -normal;
            return best;
        }

        static void AddEdgeNormals(Vector2[] pts, List<Vector2> axes)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                Vector2 e = pts[(i + 1) % pts.Length] - pts[i];
                if (e.sqrMagnitude > 1e-12f) axes.Add(new Vector2(e.y, -e.x).normalized);
            }
        }

        void Project(Vector2 axis, out float min, out float max)
        {
            if (IsCircle)
            {
                float c = Vector2.Dot(Center, axis);
                min = c - Radius; max = c + Radius;
                return;
            }
            min = float.MaxValue; max = float.MinValue;
            foreach (Vector2 p in Points)
            {
                float d = Vector2.Dot(p, axis);
                if (d < min) min = d;
                if (d > max) max = d;
            }
            if (Points.Length == 0) min = max = 0f;
        }
    }
}
