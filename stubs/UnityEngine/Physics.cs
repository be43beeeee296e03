// Stand-in for the Unity engine (UnityEngine): plain physics (colliders, triggers, a rigidbody with
// gravity, a flat terrain) and plain navigation over that terrain. Written from what the scripts
// call; it is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Vector3 center;

        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 h = HalfSize;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z)) * 2f);
            }
        }

        // Distance from a point to this collider's box, 0 inside it.
        internal virtual float DistanceTo(Vector3 p)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return (p - q).magnitude;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize { get { return Vector3.one * radius; } }

        internal override float DistanceTo(Vector3 p)
        {
            // Only the x scale counts here. Unity scales a sphere collider's radius by the largest
            // absolute axis of the scale.
            float r = radius * Math.Abs(transform.lossyScale.x);
            return Math.Max(0f, (p - transform.TransformPoint(center)).magnitude - r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(radius, height / 2f), radius); } }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;

        public void MovePosition(Vector3 position)
        {
            // Sets the transform at once. Unity's Rigidbody.MovePosition moves the body during the
            // next physics step.
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Acceleration falls to the last branch here, so it is divided by mass like Force.
            // Unity's ForceMode.Acceleration ignores mass.
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else velocity += force / mass * Time.deltaTime;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
        }

        internal void Step(float dt)
        {
            if (isKinematic || destroyed || !gameObject.activeInHierarchy) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
            Vector3 p = transform.position + velocity * dt;
            Terrain terrain = Terrain.activeTerrain;
            if (terrain != null && terrain.Covers(p))
            {
                float ground = terrain.transform.position.y + terrain.SampleHeight(p);
                if (p.y < ground)
                {
                    p.y = ground;
                    if (velocity.y < 0f) velocity.y = 0f;
                }
            }
            transform.position = p;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset()
        {
            touching = new HashSet<Tuple<Collider, Collider>>();
        }

        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in Engine.SceneObjects(false, typeof(Collider)))
            {
                if (((Collider)o).enabled) list.Add((Collider)o);
            }
            return list;
        }

        static bool Overlaps(Collider a, Collider b)
        {
            if (a is SphereCollider) return b.DistanceTo(a.transform.TransformPoint(a.center)) <= ((SphereCollider)a).radius * Math.Abs(a.transform.lossyScale.x);
            if (b is SphereCollider) return Overlaps(b, a);
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x <= y.max.x && x.max.x >= y.min.x && x.min.y <= y.max.y && x.max.y >= y.min.y && x.min.z <= y.max.z && x.max.z >= y.min.z;
        }

        // One fixed step: bodies move, then trigger pairs get Enter, Stay and Exit on both sides.
        internal static void Step(float dt)
        {
            foreach (Object o in Engine.SceneObjects(false, typeof(Rigidbody))) ((Rigidbody)o).Step(dt);

            List<Collider> all = LiveColliders();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (!a.Live || !b.Live || !Overlaps(a, b)) continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                    Engine.SendTrigger(a.gameObject, message, b);
                    Engine.SendTrigger(b.gameObject, message, a);
                }
            }
            foreach (Tuple<Collider, Collider> pair in touching)
            {
                if (now.Contains(pair) || !pair.Item1.Live || !pair.Item2.Live) continue;
                Engine.SendTrigger(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                Engine.SendTrigger(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
            }
            touching = now;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (c.DistanceTo(position) <= radius) list.Add(c);
            }
            return list.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Linecast(ray.origin, ray.origin + ray.direction * maxDistance, out hitInfo, layerMask);
        }

        // Only the terrain is hit.
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            hitInfo = new RaycastHit();
            Terrain terrain = Terrain.activeTerrain;
            if (terrain == null || (layerMask & (1 << terrain.gameObject.layer)) == 0) return false;
            float ground = terrain.transform.position.y + terrain.SampleHeight(start);
            if (start.y < ground || end.y > ground) return false;
            float t = start.y == end.y ? 0f : (start.y - ground) / (start.y - end.y);
            Vector3 point = start + (end - start) * t;
            if (!terrain.Covers(point)) return false;
            hitInfo.point = point;
            hitInfo.normal = Vector3.up;
            hitInfo.distance = (point - start).magnitude;
            hitInfo.transform = terrain.transform;
            return true;
        }
    }

    // A flat terrain of the given size, from its position along +x and +z.
    public sealed class Terrain : Behaviour
    {
        public Vector3 size = new Vector3(800f, 0f, 800f);

        public static Terrain activeTerrain
        {
            get
            {
                foreach (Object o in Engine.SceneObjects(false, typeof(Terrain))) return (Terrain)o;
                return null;
            }
        }

        // Height relative to the terrain's own position.
        public float SampleHeight(Vector3 worldPosition)
        {
            // Always 0 here, so the terrain is flat at its own height. Unity's SampleHeight reads
            // the terrain heightmap at that point.
            return 0f;
        }

        internal bool Covers(Vector3 p)
        {
            Vector3 o = transform.position;
            return p.x >= o.x && p.x <= o.x + size.x && p.z >= o.z && p.z <= o.z + size.z;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public sealed class NavMeshPath { }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The nearest point on the terrain.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            Terrain terrain = Terrain.activeTerrain;
            if (terrain == null) return false;
            Vector3 o = terrain.transform.position;
            Vector3 p = new Vector3(Mathf.Clamp(sourcePosition.x, o.x, o.x + terrain.size.x), 0f, Mathf.Clamp(sourcePosition.z, o.z, o.z + terrain.size.z));
            p.y = o.y + terrain.SampleHeight(p);
            if ((p - sourcePosition).magnitude > maxDistance) return false;
            hit.position = p;
            return true;
        }
    }

    // Walks its object straight toward the destination over the terrain, turning to face its way.
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float stoppingDistance;
        public float baseOffset;
        public bool updateRotation = true;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// Always false here because paths are never computed in the background. In Unity it stays
        /// true while a requested path is still being calculated.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get; private set; }
        public bool isStopped { get; private set; }
        private Vector3 target;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                Vector3 d = target - transform.position;
                d.y = 0f;
                return d.magnitude;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            NavMeshHit hit;
            this.target = NavMesh.SamplePosition(target, out hit, float.MaxValue, -1) ? hit.position : target;
            hasPath = true;
            // Always returns true here, even when no terrain is found. Unity's SetDestination
            // returns false when the request fails.
            return true;
        }

        public void Stop()
        {
            isStopped = true;
            velocity = Vector3.zero;
        }

        public void Resume()
        {
            isStopped = false;
        }

        internal static void StepAll(float dt)
        {
            foreach (Object o in Engine.SceneObjects(false, typeof(NavMeshAgent))) ((NavMeshAgent)o).Step(dt);
        }

        void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!enabled || isStopped || !hasPath || dt <= 0f) return;
            Vector3 d = target - transform.position;
            d.y = 0f;
            float distance = d.magnitude;
            if (distance <= Math.Max(stoppingDistance, 0.05f)) return;
            Vector3 dir = d / distance;
            if (updateRotation) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * dt);
            Vector3 p = transform.position + dir * Math.Min(speed * dt, distance);
            NavMeshHit hit;
            if (NavMesh.SamplePosition(p, out hit, float.MaxValue, -1)) p = hit.position;
            p.y += baseOffset;
            transform.position = p;
            velocity = dir * speed;
        }
    }
}
