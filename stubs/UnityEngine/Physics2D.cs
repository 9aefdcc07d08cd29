// Stand-in for UnityEngine's 2D physics (headless, for the host): circle/box colliders, trigger enter/exit at each fixed step, point queries, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's 2D colliders with circle and oriented-box shapes only. Step, run at each
    /// fixed step, sweeps the live colliders along x, tests exact overlaps and diffs the result
    /// against s_pairs to send enter and exit messages, while Raycast and OverlapPointAll are plain
    /// point tests over EngineHost's collider list.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // World-space shape: a circle (center, radius) or an oriented box (center, unit axes u/v, half sizes).
        internal struct Shape
        {
            public bool circle;
            public Vector2 center, u, v;
            public float radius, hx, hy;
        }

        internal virtual bool GetShape(out Shape s)
        {
            s = default(Shape);
            return false;
        }

        // Enabled, on an active scene object.
        internal bool IsLive
        {
            get { return !m_destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; }
        }

        public Bounds bounds
        {
            get
            {
                Shape s;
                float z = transform.position.z;
                if (!GetShape(out s))
                    return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
                float ex = s.circle ? s.radius : s.hx * Math.Abs(s.u.x) + s.hy * Math.Abs(s.v.x);
                float ey = s.circle ? s.radius : s.hx * Math.Abs(s.u.y) + s.hy * Math.Abs(s.v.y);
                return new Bounds(new Vector3(s.center.x, s.center.y, z), new Vector3(ex * 2f, ey * 2f, 0f));
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            Shape s;
            if (!GetShape(out s))
                return false;
            Vector2 d = point - s.center;
            if (s.circle)
                return d.x * d.x + d.y * d.y <= s.radius * s.radius;
            return Math.Abs(Dot(d, s.u)) <= s.hx && Math.Abs(Dot(d, s.v)) <= s.hy;
        }

        internal static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool GetShape(out Shape s)
        {
            Vector3 scale = transform.lossyScale;
            s = new Shape
            {
                circle = true,
                center = transform.TransformPoint(offset),
                radius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)),
            };
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool GetShape(out Shape s)
        {
            Vector2 center = transform.TransformPoint(offset);
            Vector2 ex = (Vector2)transform.TransformPoint(offset + new Vector2(size.x * 0.5f, 0f)) - center;
            Vector2 ey = (Vector2)transform.TransformPoint(offset + new Vector2(0f, size.y * 0.5f)) - center;
            float hx = ex.magnitude, hy = ey.magnitude;
            Vector2 u = hx > 1e-9f ? ex / hx : hy > 1e-9f ? new Vector2(ey.y, -ey.x) / hy : new Vector2(1f, 0f);
            Vector2 v = hy > 1e-9f ? ey / hy : new Vector2(-u.y, u.x);
            s = new Shape { center = center, u = u, v = v, hx = hx, hy = hy };
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the user layers the game names.
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "InventoryScroll" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_names, layerName); }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static readonly HashSet<(Collider2D, Collider2D)> s_pairs = new HashSet<(Collider2D, Collider2D)>(PairComparer.Instance);

        // A point test at origin (the game casts with a zero direction): the first collider holding it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // Direction and distance are ignored in this stub, unlike Unity, which casts along
            // direction up to distance and returns the nearest hit. Here the first collider in
            // list order that contains the origin is returned, with only collider and point set.
            foreach (Collider2D c in EngineHost.s_colliders)
            {
                if (c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin))
                    return new RaycastHit2D { collider = c, point = origin };
            }
            return default(RaycastHit2D);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (Collider2D c in EngineHost.s_colliders)
            {
                if (c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
                    found.Add(c);
            }
            return found.ToArray();
        }

        // One fixed step: pairs of live colliders (at least one a trigger, on different objects) that
        // begin or stop overlapping get OnTriggerEnter2D / OnTriggerExit2D(other) on both objects.
        internal static void Step()
        {
            // Unity reports trigger contacts only when at least one collider of the pair has a
            // Rigidbody2D, but here any live pair with a trigger counts. OnTriggerStay2D, which
            // Unity sends on each step while a pair stays in contact, is never sent.
            var live = new List<Collider2D>();
            var shapes = new List<Collider2D.Shape>();
            foreach (Collider2D c in EngineHost.s_colliders)
            {
                Collider2D.Shape s;
                if (c.IsLive && c.GetShape(out s))
                {
                    live.Add(c);
                    shapes.Add(s);
                }
            }
            // Sweep along x over the shapes' boxes, then exact tests; pairs kept in creation order.
            var minX = new float[live.Count];
            var maxX = new float[live.Count];
            var order = new int[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                float ex = shapes[i].circle ? shapes[i].radius : shapes[i].hx * Math.Abs(shapes[i].u.x) + shapes[i].hy * Math.Abs(shapes[i].v.x);
                minX[i] = shapes[i].center.x - ex;
                maxX[i] = shapes[i].center.x + ex;
                order[i] = i;
            }
            Array.Sort(order, (a, b) => minX[a].CompareTo(minX[b]));
            var found = new List<(int, int)>();
            for (int k = 0; k < order.Length; k++)
            {
                int i = order[k];
                for (int m = k + 1; m < order.Length && minX[order[m]] <= maxX[i]; m++)
                {
                    int j = order[m];
                    if ((live[i].isTrigger || live[j].isTrigger) && !ReferenceEquals(live[i].m_gameObject, live[j].m_gameObject)
                        && Overlap(shapes[i], shapes[j]))
                        found.Add(i < j ? (i, j) : (j, i));
                }
            }
            found.Sort();
            var now = new List<(Collider2D, Collider2D)>();
            foreach (var (i, j) in found)
                now.Add((live[i], live[j]));
            var current = new HashSet<(Collider2D, Collider2D)>(now, PairComparer.Instance);
            var exits = new List<(Collider2D, Collider2D)>();
            foreach (var pair in s_pairs)
            {
                if (!current.Contains(pair))
                    exits.Add(pair);
            }
            foreach (var pair in exits)
            {
                s_pairs.Remove(pair);
                SendIfActive(pair.Item1, "OnTriggerExit2D", pair.Item2);
                SendIfActive(pair.Item2, "OnTriggerExit2D", pair.Item1);
            }
            foreach (var pair in now)
            {
                if (s_pairs.Contains(pair))
                    continue;
                // One side gone since the step began (e.g. deactivated by an earlier message): no contact.
                if (!pair.Item1.IsLive || !pair.Item2.IsLive)
                    continue;
                s_pairs.Add(pair);
                EngineHost.Send(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                SendIfActive(pair.Item2, "OnTriggerEnter2D", pair.Item1);
            }
        }

        // By reference: a destroyed collider is "== null" and so equal to any other destroyed one.
        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public static readonly PairComparer Instance = new PairComparer();

            public bool Equals((Collider2D, Collider2D) a, (Collider2D, Collider2D) b)
            {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            }

            public int GetHashCode((Collider2D, Collider2D) p) { return HashCode.Combine(p.Item1.m_id, p.Item2.m_id); }
        }

        static void SendIfActive(Collider2D target, string message, Collider2D other)
        {
            if (!target.m_destroyed && target.gameObject.activeInHierarchy)
                EngineHost.Send(target.gameObject, message, other);
        }

        static bool Overlap(Collider2D.Shape a, Collider2D.Shape b)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.center - b.center;
                float r = a.radius + b.radius;
                return d.x * d.x + d.y * d.y < r * r;
            }
            if (a.circle || b.circle)
            {
                Collider2D.Shape c = a.circle ? a : b, box = a.circle ? b : a;
                Vector2 d = c.center - box.center;
                float lx = Collider2D.Dot(d, box.u), ly = Collider2D.Dot(d, box.v);
                if (Math.Abs(lx) <= box.hx && Math.Abs(ly) <= box.hy)
                    return true;
                float dx = lx - Mathf.Clamp(lx, -box.hx, box.hx), dy = ly - Mathf.Clamp(ly, -box.hy, box.hy);
                return dx * dx + dy * dy < c.radius * c.radius;
            }
            return !Separated(a, b, a.u) && !Separated(a, b, a.v) && !Separated(a, b, b.u) && !Separated(a, b, b.v);
        }

        static bool Separated(Collider2D.Shape a, Collider2D.Shape b, Vector2 axis)
        {
            float ra = a.hx * Math.Abs(Collider2D.Dot(a.u, axis)) + a.hy * Math.Abs(Collider2D.Dot(a.v, axis));
            float rb = b.hx * Math.Abs(Collider2D.Dot(b.u, axis)) + b.hy * Math.Abs(Collider2D.Dot(b.v, axis));
            return Math.Abs(Collider2D.Dot(b.center - a.center, axis)) >= ra + rb;
        }
    }
}
