// Stand-in for the Unity engine (not Unity's code): box, sphere and character colliders,
// raycasts by sphere tracing, character moves with triggers, rigidbodies integrated in fixed
// steps, and the camera's projections. No physics engine: shapes push each other out.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct Bounds { public Vector3 center; }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds { center = transform.TransformPoint(center) };
        /// <summary>Radius of the sphere that stands for this shape in contacts.</summary>
        internal abstract float Radius { get; }
        /// <summary>The nearest point of the solid shape; p itself when p is inside.</summary>
        internal abstract Vector3 ClosestPoint(Vector3 p);

        /// <summary>How far a sphere must move to stop overlapping this shape.</summary>
        internal bool Push(Vector3 c, float r, out Vector3 push)
        {
            Vector3 d = c - ClosestPoint(c);
            float m = d.magnitude;
            push = m > 1e-6f && m < r ? d / m * (r - m) : Vector3.zero;
            return m < r;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override float Radius => System.Math.Min(size.x, System.Math.Min(size.y, size.z)) / 2f;

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Quaternion rot = transform.rotation;
            Vector3 l = Quaternion.Inverse(rot) * (p - transform.position) - center;
            Vector3 q = new Vector3(Mathf.Clamp(l.x, -size.x / 2, size.x / 2), Mathf.Clamp(l.y, -size.y / 2, size.y / 2), Mathf.Clamp(l.z, -size.z / 2, size.z / 2));
            return transform.position + rot * (q + center);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = transform.TransformPoint(center), d = p - c;
            return d.magnitude <= radius ? p : c + d.normalized * radius;
        }
    }

    /// <summary>A vertical capsule that moves by Move and stops against solid colliders.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        readonly HashSet<Collider> touching = new HashSet<Collider>();
        internal override float Radius => radius;

        Vector3[] Spheres()
        {
            Vector3 c = transform.TransformPoint(center), a = Vector3.up * (height / 2 - radius);
            return new[] { c - a, c, c + a };
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3[] s = Spheres();
            Vector3 axis = s[0] + Vector3.up * Mathf.Clamp(p.y - s[0].y, 0f, s[2].y - s[0].y), d = p - axis;
            return d.magnitude <= radius ? p : axis + d.normalized * radius;
        }

        /// <summary>Moves, slides out of solid colliders, then reports trigger enter and exit.</summary>
        public void Move(Vector3 motion)
        {
            // Move returns nothing and has no step offset or slope limit, unlike Unity's, which
            // returns CollisionFlags.
            transform.position += motion;
            List<Collider> solids = Physics.Solids(this).ToList();
            for (int i = 0; i < 3; i++)
                foreach (Collider o in solids)
                    foreach (Vector3 s in Spheres())
                        if (o.Push(s, radius, out Vector3 push)) transform.position += push;
            Vector3[] at = Spheres();
            var now = new HashSet<Collider>(Physics.All().Where(o => o.isTrigger && o != this && at.Any(s => o.Push(s, radius, out _))));
            // Only the trigger's scripts hear OnTriggerEnter and OnTriggerExit, while Unity also
            // sends them to scripts on the controller's own object.
            foreach (Collider t in now.Where(t => !touching.Contains(t)).ToList()) Physics.Tell(t, "OnTriggerEnter", this);
            foreach (Collider t in touching.Where(t => !now.Contains(t) && t.Live).ToList()) Physics.Tell(t, "OnTriggerExit", this);
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        /// <summary>
        /// angularDamping has no effect, since Step never turns a body, while in Unity it slows the
        /// body's spin.
        /// </summary>
        public float mass = 1f, linearDamping, angularDamping = 0.05f;
        public bool useGravity = true, isKinematic, detectCollisions = true;

        public void AddForce(Vector3 force, ForceMode mode) => linearVelocity += force / mass;

        internal void Step(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            if (useGravity) linearVelocity += Physics.gravity * dt;
            linearVelocity = linearVelocity * (1f / (1f + linearDamping * dt));
            transform.position += linearVelocity * dt;
            Collider own = GetComponent<Collider>();
            if (!detectCollisions || own == null || !own.Live || own.isTrigger) return;
            foreach (Collider o in Physics.Solids(own))
            {
                if (!o.Push(own.bounds.center, own.Radius, out Vector3 push) || push.magnitude == 0f) continue;
                transform.position += push;
                Vector3 n = push.normalized;
                float into = Vector3.Dot(linearVelocity, n);
                if (into < 0f) linearVelocity -= n * into;
                if (n.y > 0.7f)
                {
                    // Sliding friction on a floor: 0.6 g of deceleration.
                    Vector3 slide = linearVelocity - n * Vector3.Dot(linearVelocity, n);
                    float s = slide.magnitude, cut = 0.6f * 9.81f * dt;
                    linearVelocity -= s <= cut ? slide : slide / s * cut;
                }
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> All() =>
            Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.Live).ToList();

        /// <summary>The solid colliders that a moving collider collides with.</summary>
        internal static IEnumerable<Collider> Solids(Collider self) =>
            All().Where(o => o != self && !o.isTrigger && !ignored.Contains((self, o))
                && (o.GetComponent<Rigidbody>() == null || o.GetComponent<Rigidbody>().detectCollisions));

        internal static void Tell(Collider trigger, string message, Collider other)
        {
            // Disabled scripts are skipped, while Unity also sends trigger messages to disabled
            // MonoBehaviours.
            foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Host.Call(b, message, other);
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Host.Objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) rb.Step(dt);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            All().Any(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Push(position, radius, out _));

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, ~0);

        /// <summary>Nearest hit first; a collider that the ray starts inside is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = 0f;
                for (int i = 0; i < 200 && t <= maxDistance; i++)
                {
                    Vector3 p = ray.origin + ray.direction * t;
                    float d = Vector3.Distance(p, c.ClosestPoint(p));
                    if (d < 1e-4f)
                    {
                        if (t > 0f && t < hit.distance) hit = new RaycastHit { collider = c, point = p, distance = t };
                        break;
                    }
                    t += d;
                }
            }
            return hit.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float TanHalf => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The ray starts at the camera's position, while Unity starts it on the near clip plane.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 v) =>
            new Ray(transform.position, transform.rotation * new Vector3((2 * v.x - 1) * TanHalf * Aspect, (2 * v.y - 1) * TanHalf, 1));

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalf * Aspect) * 0.5f + 0.5f) * Screen.width, (l.y / (l.z * TanHalf) * 0.5f + 0.5f) * Screen.height, l.z);
        }
    }
}
