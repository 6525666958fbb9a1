// Stand-in for Unity's physics: colliders as axis-aligned boxes, overlap queries and trigger-enter messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A unit box at the transform, scaled by it.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public virtual Bounds bounds => new Bounds(transform.position, Abs(transform.lossyScale));

        internal static Vector3 Abs(Vector3 v) => new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(size, transform.lossyScale)));
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size / 2f;

        public bool Intersects(Bounds other)
        {
            Vector3 d = center - other.center, e = extents + other.extents;
            return System.Math.Abs(d.x) <= e.x && System.Math.Abs(d.y) <= e.y && System.Math.Abs(d.z) <= e.z;
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            UnityHost.WorldReset += () => touching.Clear();
        }

        private static Collider[] Live() =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        /// <summary>
        /// Colliders whose box meets the given box; the rotation is not used.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Live().Where(c => c.bounds.Intersects(box)).ToArray();
        }

        /// <summary>
        /// Colliders on the mask's layers whose box comes within radius of position.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && SquaredDistance(c.bounds, position) <= radius * radius).ToArray();
        }

        private static float SquaredDistance(Bounds b, Vector3 p)
        {
            Vector3 min = b.center - b.extents, max = b.center + b.extents;
            var closest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return Vector3.Dot(closest - p, closest - p);
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects of each pair (at least one a trigger, on different objects) whose boxes
        /// began to overlap since the last frame.
        /// </summary>
        internal static void SimulateTriggers()
        {
            var colliders = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Length; i++)
            {
                for (var j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add((a, b));
                }
            }
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        private static void Enter(Collider self, Collider other)
        {
            // Sent to disabled behaviours too, as the engine does.
            if (self != null && other != null)
                World.SendMessage(self.gameObject, "OnTriggerEnter", other, false);
        }
    }
}
