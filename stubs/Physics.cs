// A plain stand-in for the Unity engine, not Unity: colliders as world boxes, ray and sphere
// queries against them, rigid bodies integrated in the physics step with no collision response,
// and a perspective camera. Written from what the game's scripts call.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotationX = 16,
        FreezeRotationZ = 64
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>The world box around the collider.</summary>
        public abstract Bounds bounds { get; }

        protected Bounds WorldBox(Bounds local)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = local.center + Vector3.Scale(local.extents,
                    new Vector3((i & 4) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 1) != 0 ? 1 : -1));
                Vector3 p = transform.TransformPoint(corner);
                lo = Vector3.Min(lo, p);
                hi = Vector3.Max(hi, p);
            }
            Bounds b = new Bounds();
            b.SetMinMax(lo, hi);
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => WorldBox(new Bounds(center, size));
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Ray and sphere queries in this stub test only this box around the mesh, so they hit
        /// empty space inside it. Unity tests the mesh's own shape.
        /// </summary>
        public override Bounds bounds => WorldBox(sharedMesh != null ? sharedMesh.bounds : new Bounds());
    }

    // 2D physics is not simulated: these only mark a cell.
    public class CircleCollider2D : Behaviour { }
    public class Rigidbody2D : Component { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>
        /// Raycasts that take no mask use every layer here. Unity's default mask leaves out the
        /// Ignore Raycast layer.
        /// </summary>
        const int AllLayers = ~0;

        static System.Collections.Generic.IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, AllLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, AllLayers);

        /// <summary>The nearest box the ray enters within maxDistance; a box holding the origin is ignored, as in Unity.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            if (ray.direction.sqrMagnitude == 0) return false;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                if (b.Contains(ray.origin) || !Enter(ray, b, out float t) || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        // Slab test: the distance at which the ray enters the box.
        static bool Enter(Ray ray, Bounds b, out float enter)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { enter = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            enter = near;
            return near <= far;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Any(c =>
            {
                Vector3 closest = Vector3.Max(c.bounds.min, Vector3.Min(c.bounds.max, position));
                return (closest - position).sqrMagnitude <= radius * radius;
            });
    }

    /// <summary>
    /// Forces and torques gathered during FixedUpdate are integrated in the physics step; the
    /// inertia is taken as the mass about every axis.
    /// </summary>
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7;
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        Vector3 force, torque;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
        }

        void AddTorque(Vector3 t, ForceMode mode)
        {
            if (mode == ForceMode.Impulse) angularVelocity += t / mass; else torque += t;
        }

        public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * f, mode);
        public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * t, mode);

        public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), f), mode);
        }

        internal void Step(float dt)
        {
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            Vector3 w = angularVelocity + torque / mass * dt;
            force = torque = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            // No angular drag is applied in this stub, so spin lasts until torque changes it.
            // Unity's bodies slow their spin with a default angular drag of 0.05.
            angularVelocity = w;
            transform.position += velocity * dt;
            if (w.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }

    /// <summary>A perspective camera looking along its forward.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        float aspect => (float)Screen.width / Screen.height;
        float tanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public static Camera main =>
            FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            Vector3 dir = new Vector3((2 * v.x - 1) * tanHalf * aspect, (2 * v.y - 1) * tanHalf, 1);
            Vector3 world = transform.rotation * dir;
            return new Ray(transform.position + world * nearClipPlane, world);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1) / 2, (local.y / (local.z * tanHalf) + 1) / 2, local.z);
        }
    }
}
