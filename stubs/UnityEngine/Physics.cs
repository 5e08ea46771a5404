// Stand-in of the Unity engine's physics and navigation, plainly: every collider is a box, rays
// find the nearest one, triggers fire on overlapping boxes, a character controller stands on the
// height it started at, a NavMesh agent walks straight. Not Unity's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box: the unit box, placed, turned and scaled by its transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 boxCenter => Vector3.zero;
        internal virtual Vector3 boxSize => Vector3.one;
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = boxCenter + Vector3.Scale(boxSize, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
                Vector3 p = transform.TransformPoint(corner);
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 boxCenter => center;
        internal override Vector3 boxSize => size;
    }

    public class MeshCollider : Collider { }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Moves its object; it stands on the ground at the height where it started and never goes lower.</summary>
    public class CharacterController : Collider
    {
        float? ground;
        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            ground ??= transform.position.y;
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= ground.Value;
            if (isGrounded) p.y = ground.Value;
            transform.position = p;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        static IEnumerable<Collider> Live() => Engine.objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.components).OfType<Collider>().Where(c => c.enabled);

        /// <summary>The nearest enabled collider of an active object along the ray, within maxDistance.
        /// A collider that the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Live())
            {
                Vector3 o = c.transform.InverseTransformPoint(origin);
                Vector3 d = c.transform.InverseTransformPoint(origin + direction.normalized) - o;
                Vector3 min = c.boxCenter - c.boxSize / 2, max = c.boxCenter + c.boxSize / 2;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float oa = Axis(o, axis), da = Axis(d, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    if (Math.Abs(da) < 1e-9f) { miss = oa < lo || oa > hi; continue; }
                    float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || enter > exit || enter < 0) continue;
                Vector3 point = c.transform.TransformPoint(o + d * enter);
                float distance = Vector3.Distance(origin, point);
                if (distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = point, distance = distance };
                    found = true;
                }
            }
            return found;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        /// <summary>OnTriggerEnter, Stay and Exit to the scripts of both objects, for each trigger that overlaps another collider.</summary>
        internal static void SendTriggers()
        {
            Collider[] colliders = Live().ToArray();
            touching.RemoveWhere(p => !p.Item1.live || !p.Item2.live);
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.live || !b.live) continue;
                    var (amin, amax) = a.Bounds();
                    var (bmin, bmax) = b.Bounds();
                    bool overlap = amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
                    bool was = touching.Contains((a, b));
                    if (overlap && !was) { touching.Add((a, b)); Tell(a, b, "OnTriggerEnter"); }
                    else if (overlap) Tell(a, b, "OnTriggerStay");
                    else if (was) { touching.Remove((a, b)); Tell(a, b, "OnTriggerExit"); }
                }
            }
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (Behaviour s in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (s.awoken && !s.destroyed && s.gameObject.activeInHierarchy) Engine.Send(s, message, other);
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object straight to the destination at its speed; a new path is pending for the frame it is set in.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath, pending;
        public float speed = 3.5f;
        public bool isStopped;

        public Vector3 destination { get => target; set => SetDestination(value); }
        public bool pathPending => pending;
        public float remainingDistance => pending ? float.PositiveInfinity : hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = pending = true;
            return true;
        }

        internal override void EngineEnabled()
        {
            isStopped = false;
            hasPath = pending = false;
        }

        /// <summary>The path is ready at the end of the frame; meanwhile the agent keeps walking.</summary>
        internal override void EngineUpdate()
        {
            pending = false;
            if (hasPath && !isStopped) transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}
