// Stand-in for the Unity engine (not Unity's code): colliders as boxes, rays tested against them,
// rigidbodies whose forces change their velocity, and the camera's rays. Nothing is simulated:
// bodies don't move by themselves and triggers are sent by the host (Engine.Enter / Exit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }

        /// <summary>
        /// The distance at which the ray enters the box; a ray that starts inside doesn't hit it.
        /// </summary>
        internal bool IntersectRay(Ray ray, out float distance)
        {
            float enter = 0f, exit = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { center.x - extents.x, center.y - extents.y, center.z - extents.z };
            float[] hi = { center.x + extents.x, center.y + extents.y, center.z + extents.z };
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= o[i] > lo[i] && o[i] < hi[i];
                if (MathF.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                enter = MathF.Max(enter, MathF.Min(t1, t2));
                exit = MathF.Min(exit, MathF.Max(t1, t2));
            }
            distance = enter;
            return !inside && enter <= exit;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The axis-aligned box around the collider as its transform places, turns and scales it.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(transform.lossyScale, size) / 2f;
                Quaternion r = transform.rotation;
                Vector3 ex = Abs(r * new Vector3(half.x, 0, 0)), ey = Abs(r * new Vector3(0, half.y, 0)), ez = Abs(r * new Vector3(0, 0, half.z));
                return new Bounds(transform.TransformPoint(center), (ex + ey + ez) * 2f);
            }
        }

        static Vector3 Abs(Vector3 v) => new Vector3(MathF.Abs(v.x), MathF.Abs(v.y), MathF.Abs(v.z));
    }

    public enum ForceMode { Force, Impulse }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// Force acts over one physics step of 0.02 s, Impulse at once; a kinematic body takes
        /// neither.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += force * ((mode == ForceMode.Force ? 0.02f : 1f) / mass);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>
        /// Every layer but Ignore Raycast.
        /// </summary>
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = RaycastAll(ray.origin, ray.direction, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider is not null;
        }

        /// <summary>
        /// Every active collider on the mask that the ray enters within maxDistance, in scene order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            Ray ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Live().Where(go => (layerMask & (1 << go.layer)) != 0))
                foreach (Collider collider in go.components.OfType<Collider>())
                    if (collider.bounds.IntersectRay(ray, out float distance) && distance <= maxDistance)
                        hits.Add(new RaycastHit { collider = collider, distance = distance });
            return hits.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignored.Add((collider1, collider2));
            else ignored.RemoveWhere(p => p == (collider1, collider2) || p == (collider2, collider1));
        }

        internal static bool Ignored(Collider a, Collider b) => ignored.Contains((a, b)) || ignored.Contains((b, a));
        internal static void Reset() => ignored.Clear();
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        /// <summary>
        /// From the camera through a point of the view, (0, 0) bottom left and (1, 1) top right.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float h = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Unity's built-in layers and the project's own, holdLayer and trigger.
        /// </summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "holdLayer", "Water", "UI", "trigger" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        /// <summary>
        /// Unknown names add nothing.
        /// </summary>
        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | 1 << l);
    }
}
