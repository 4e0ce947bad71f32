// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Overlap queries test every live, active, enabled Collider2D by its world shape (no simulation).
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Unity's overlap queries also take optional minDepth and maxDepth arguments that bound
        /// the z range searched; this stub has neither, so colliders at every depth are tested.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var all = Query(c => c.ContainsPoint(point), layerMask);
            return all.Length > 0 ? all[0] : null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Query(c => c.ContainsPoint(point), layerMask);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var all = Query(c => c.OverlapsCircle(point, radius), layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        // Hits sorted by increasing world z, as Unity's.
        static Collider2D[] Query(Func<Collider2D, bool> hit, int layerMask)
        {
            var r = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && hit(c)) r.Add(c);
            r.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            return r.ToArray();
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal abstract bool ContainsPoint(Vector2 p);
        internal abstract bool OverlapsCircle(Vector2 center, float radius);

        internal Matrix4x4 World => transform.localToWorldMatrix;
        internal static Vector2 Apply(Matrix4x4 m, Vector2 p) => new Vector2(m.m00 * p.x + m.m01 * p.y + m.m03, m.m10 * p.x + m.m11 * p.y + m.m13);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool ContainsPoint(Vector2 p)
        {
            Matrix4x4 m = World;
            float det = m.m00 * m.m11 - m.m01 * m.m10;
            if (Math.Abs(det) < 1e-12f) return false;
            float dx = p.x - m.m03, dy = p.y - m.m13;
            float lx = (m.m11 * dx - m.m01 * dy) / det, ly = (-m.m10 * dx + m.m00 * dy) / det;
            return Math.Abs(lx - offset.x) <= size.x * 0.5f && Math.Abs(ly - offset.y) <= size.y * 0.5f;
        }

        internal override bool OverlapsCircle(Vector2 center, float radius)
        {
            if (ContainsPoint(center)) return true;
            Matrix4x4 m = World;
            float hx = size.x * 0.5f, hy = size.y * 0.5f;
            var c = new[] {
                Apply(m, offset + new Vector2(-hx, -hy)), Apply(m, offset + new Vector2(hx, -hy)),
                Apply(m, offset + new Vector2(hx, hy)), Apply(m, offset + new Vector2(-hx, hy)) };
            for (int i = 0; i < 4; i++)
                if (SegmentDistance(center, c[i], c[(i + 1) % 4]) <= radius) return true;
            return false;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
            return (p - (a + ab * t)).magnitude;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 WorldCenter => Apply(World, offset);
        internal float WorldRadius
        {
            get
            {
                Matrix4x4 m = World;
                float sx = (float)Math.Sqrt(m.m00 * m.m00 + m.m10 * m.m10 + m.m20 * m.m20);
                float sy = (float)Math.Sqrt(m.m01 * m.m01 + m.m11 * m.m11 + m.m21 * m.m21);
                return radius * Math.Max(sx, sy);
            }
        }

        internal override bool ContainsPoint(Vector2 p) => (p - WorldCenter).sqrMagnitude <= WorldRadius * WorldRadius;
        internal override bool OverlapsCircle(Vector2 center, float r) => (center - WorldCenter).magnitude <= WorldRadius + r;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }
}
