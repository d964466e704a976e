// Stand-in for UnityEngine's physics, plainly: not Unity's code and no physics engine. Colliders are
// axis-aligned boxes and spheres in world space; overlaps found on each fixed step send the
// trigger and collision messages to both objects; rays are tested against the same shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        internal bool Live { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy && !gameObject.m_isAsset; } }

        /// World bounds as an axis-aligned box.
        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal virtual bool Overlaps(Collider other)
        {
            Vector3 amin, amax, bmin, bmax;
            Bounds(out amin, out amax);
            other.Bounds(out bmin, out bmax);
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        /// Distance along the ray to the box, or -1.
        internal virtual float Cast(Vector3 origin, Vector3 direction)
        {
            Vector3 min, max;
            Bounds(out min, out max);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || far < 0) return -1;
            // A ray that starts inside the box hits it at distance 0, and the sphere's Cast does
            // the same; Unity's raycasts do not report colliders that contain the ray's origin.
            return Math.Max(near, 0);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and stays axis-aligned in world space; Unity's
        /// BoxCollider turns with its transform.
        /// </summary>
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 r = Vector3.one * WorldRadius;
            min = WorldCenter - r;
            max = WorldCenter + r;
        }

        internal override bool Overlaps(Collider other)
        {
            Vector3 c = WorldCenter, closest;
            var sphere = other as SphereCollider;
            if (sphere != null)
            {
                closest = sphere.WorldCenter;
                return (closest - c).magnitude <= WorldRadius + sphere.WorldRadius;
            }
            Vector3 min, max;
            other.Bounds(out min, out max);
            closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            return (closest - c).magnitude <= WorldRadius;
        }

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            Vector3 m = origin - WorldCenter;
            float b = Vector3.Dot(m, direction), c = Vector3.Dot(m, m) - WorldRadius * WorldRadius;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            if (disc < 0) return -1;
            return Math.Max(-b - (float)Math.Sqrt(disc), 0);
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField] Vector3 m_velocity;
        [SerializeField] bool m_useGravity = true;

        public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }

        /// <summary>
        /// Acts as Unity's default ForceMode.Force with a mass of 1: there is no mass, so velocity
        /// grows by force times the fixed step.
        /// </summary>
        public void AddForce(Vector3 force) { m_velocity += force * Time.fixedDeltaTime; }

        /// <summary>
        /// Applies gravity and velocity only, with no drag and no collision response, so bodies
        /// pass through colliders that Unity would push apart.
        /// </summary>
        internal void Move(float dt)
        {
            if (m_useGravity) m_velocity += Physics.gravity * dt;
            transform.position += m_velocity * dt;
        }
    }

    public class Collision
    {
        readonly GameObject m_gameObject;
        internal Collision(GameObject other) { m_gameObject = other; }
        public GameObject gameObject { get { return m_gameObject; } }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;
        internal float m_distance;
        public Collider collider { get { return m_collider; } }
    }

    public static class Physics
    {
        static readonly HashSet<long> s_touching = new HashSet<long>();
        static readonly Dictionary<long, Collider[]> s_pairs = new Dictionary<long, Collider[]>();

        public static Vector3 gravity { get; set; }

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            s_touching.Clear();
            s_pairs.Clear();
        }

        static Physics() { Reset(); }

        static List<Collider> LiveColliders()
        {
            var found = new List<Collider>();
            foreach (GameObject go in EngineHost.SceneObjects())
                foreach (Component c in go.m_components)
                {
                    var col = c as Collider;
                    if (col != null && col.Live) found.Add(col);
                }
            return found;
        }

        /// One fixed step: bodies move, then overlaps begin, stay or end.
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                var body = go.GetComponent<Rigidbody>();
                if (body != null && go.activeInHierarchy) body.Move(dt);
            }
            List<Collider> all = LiveColliders();
            var now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    // Any two live colliders on different objects make a pair, with or without a
                    // Rigidbody; Unity sends trigger and collision messages only when one of the
                    // pair has a Rigidbody.
                    if (all[i].gameObject == all[j].gameObject || !all[i].Overlaps(all[j])) continue;
                    Collider a = all[i], b = all[j];
                    if (a.GetInstanceID() > b.GetInstanceID()) { a = all[j]; b = all[i]; }
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new[] { a, b };
                }
            foreach (KeyValuePair<long, Collider[]> pair in now)
                Deliver(pair.Value, s_touching.Contains(pair.Key) ? "Stay" : "Enter");
            foreach (KeyValuePair<long, Collider[]> pair in s_pairs)
                if (!now.ContainsKey(pair.Key) && pair.Value[0].Live && pair.Value[1].Live) Deliver(pair.Value, "Exit");
            s_touching.Clear();
            s_pairs.Clear();
            foreach (KeyValuePair<long, Collider[]> pair in now)
            {
                s_touching.Add(pair.Key);
                s_pairs[pair.Key] = pair.Value;
            }
        }

        static void Deliver(Collider[] pair, string phase)
        {
            bool trigger = pair[0].isTrigger || pair[1].isTrigger;
            for (int k = 0; k < 2; k++)
            {
                Collider self = pair[k], other = pair[1 - k];
                if (self.m_destroyed || other.m_destroyed) return;
                foreach (Component c in self.gameObject.m_components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed) continue;
                    EngineHost.Messages m = EngineHost.Of(mb);
                    if (trigger)
                        EngineHost.Call(mb, phase == "Enter" ? m.OnTriggerEnter : phase == "Stay" ? m.OnTriggerStay : m.OnTriggerExit, other);
                    else
                        EngineHost.Call(mb, phase == "Enter" ? m.OnCollisionEnter : phase == "Stay" ? m.OnCollisionStay : m.OnCollisionExit, new Collision(other.gameObject));
                }
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, distance);
            hitInfo = new RaycastHit();
            foreach (RaycastHit hit in hits)
                if (hitInfo.m_collider == null || hit.m_distance < hitInfo.m_distance) hitInfo = hit;
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider col in LiveColliders())
            {
                float d = col.Cast(origin, dir);
                if (d >= 0 && d <= distance) hits.Add(new RaycastHit { m_collider = col, m_distance = d });
            }
            return hits.ToArray();
        }
    }
}
