// Stand-in for the Unity engine (2D colliders, layer masks and Physics2D queries in world space).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only the six built-in layer names are known here, so a layer named in the project's Tags
        /// and Layers settings gives -1 from NameToLayer and is dropped by GetMask, unlike Unity,
        /// which resolves user-defined layer names.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Vector2 centroid => point;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        [SerializeField] bool m_IsTrigger;
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        // The shape in world space: closed polygons, open polylines, or a circle.
        internal abstract List<Vector2[]> Outline(out bool closed);
        internal virtual (Vector2 center, float radius)? Circle => null;
        protected Vector2 World(Vector2 local) => transform.TransformPoint(local + m_Offset);

        public Bounds bounds
        {
            get
            {
                if (Circle is var (c, r)) return new Bounds(c, new Vector3(2 * r, 2 * r, 0));
                Vector2[] pts = Outline(out _).SelectMany(p => p).ToArray();
                if (pts.Length == 0) return new Bounds(transform.position, Vector3.zero);
                var b = new Bounds(pts[0], Vector3.zero);
                foreach (Vector2 p in pts) b.Encapsulate(p);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }

        public bool OverlapPoint(Vector2 p)
        {
            if (Circle is var (c, r)) return (p - c).sqrMagnitude <= r * r;
            if (!Outline(out bool closed).Any() || !closed) return false;
            bool inside = false;
            foreach (Vector2[] poly in Outline(out _))
                for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                    if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                        p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                        inside = !inside;
            return inside;
        }

        internal float Distance(Vector2 p)
        {
            if (OverlapPoint(p)) return 0;
            if (Circle is var (c, r)) return (p - c).magnitude - r;
            float best = float.MaxValue;
            foreach (Vector2[] poly in Outline(out bool closed))
                for (int i = closed ? 0 : 1; i < poly.Length; i++)
                {
                    Vector2 a = poly[(i + poly.Length - 1) % poly.Length], b = poly[i], ab = b - a;
                    float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
                    best = Math.Min(best, (a + ab * t - p).magnitude);
                }
            return best;
        }

        // First entry of the ray (unit direction) into the shape, or null.
        internal (float distance, Vector2 normal)? Cast(Vector2 o, Vector2 d)
        {
            if (OverlapPoint(o)) return (0f, -d);
            if (Circle is var (c, r))
            {
                Vector2 oc = o - c;
                float bq = Vector2.Dot(oc, d), disc = bq * bq - (oc.sqrMagnitude - r * r);
                if (disc < 0) return null;
                float t = -bq - (float)Math.Sqrt(disc);
                return t < 0 ? ((float, Vector2)?)null : (t, (o + d * t - c).normalized);
            }
            (float, Vector2)? hit = null;
            foreach (Vector2[] poly in Outline(out bool closed))
                for (int i = closed ? 0 : 1; i < poly.Length; i++)
                {
                    Vector2 a = poly[(i + poly.Length - 1) % poly.Length], e = poly[i] - a;
                    float den = d.x * e.y - d.y * e.x;
                    if (Math.Abs(den) < 1e-9f) continue;
                    Vector2 ao = a - o;
                    float t = (ao.x * e.y - ao.y * e.x) / den, s = (ao.x * d.y - ao.y * d.x) / den;
                    if (t < 0 || s < 0 || s > 1 || hit.HasValue && hit.Value.Item1 <= t) continue;
                    Vector2 n = new Vector2(-e.y, e.x).normalized;
                    hit = (t, Vector2.Dot(n, d) > 0 ? -n : n);
                }
            return hit;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override List<Vector2[]> Outline(out bool closed)
        {
            closed = true;
            Vector2 h = m_Size / 2;
            return new List<Vector2[]> { new[] { World(-h), World(new Vector2(h.x, -h.y)), World(h), World(new Vector2(-h.x, h.y)) } };
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        internal override List<Vector2[]> Outline(out bool closed) { closed = true; return new List<Vector2[]>(); }
        internal override (Vector2 center, float radius)? Circle
        {
            get { Vector3 s = transform.lossyScale; return (World(Vector2.zero), m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y))); }
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        [SerializeField] List<Vector2[]> m_Paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public int pathCount { get => m_Paths.Count; set { while (m_Paths.Count > value) m_Paths.RemoveAt(m_Paths.Count - 1); while (m_Paths.Count < value) m_Paths.Add(new Vector2[0]); } }
        public Vector2[] points { get => m_Paths[0]; set => m_Paths[0] = value; }
        public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();
        public void SetPath(int index, Vector2[] points) => m_Paths[index] = (Vector2[])points.Clone();
        internal override List<Vector2[]> Outline(out bool closed)
        {
            closed = true;
            return m_Paths.Where(p => p.Length > 2).Select(p => p.Select(World).ToArray()).ToList();
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get => (Vector2[])m_Points.Clone(); set => m_Points = (Vector2[])value.Clone(); }
        public int pointCount => m_Points.Length;
        internal override List<Vector2[]> Outline(out bool closed)
        {
            closed = false;
            return new List<Vector2[]> { m_Points.Select(World).ToArray() };
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = -1;
        public static bool queriesStartInColliders { get; set; } = true;

        static IEnumerable<Collider2D> Colliders(int mask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0);

        static IEnumerable<Collider2D> ByDepth(IEnumerable<Collider2D> cs) => cs.OrderBy(c => c.transform.position.z);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        // Hits sorted by distance along the ray.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (!queriesStartInColliders && c.OverlapPoint(origin)) continue;
                var cast = c.Cast(origin, d);
                if (cast == null || cast.Value.distance > distance) continue;
                float t = cast.Value.distance;
                hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, normal = cast.Value.normal, distance = t, fraction = float.IsInfinity(distance) ? t : t / distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            GetRayIntersectionAll(ray, distance, layerMask).FirstOrDefault();

        // A 3D ray against 2D colliders: each collider is met on the z plane of its transform; sorted by distance.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                float t = Math.Abs(ray.direction.z) < 1e-6f ? 0 : (c.transform.position.z - ray.origin.z) / ray.direction.z;
                if (t < 0 || t > distance) continue;
                Vector2 p = ray.GetPoint(t);
                if (c.OverlapPoint(p)) hits.Add(new RaycastHit2D { collider = c, point = p, normal = -(Vector2)ray.direction, distance = t, fraction = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            ByDepth(Colliders(layerMask).Where(c => c.OverlapPoint(point))).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            ByDepth(Colliders(layerMask).Where(c => c.Distance(point) <= radius)).ToArray();
    }
}
