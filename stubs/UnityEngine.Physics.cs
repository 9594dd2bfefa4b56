// Stand-in for the Unity engine's physics: rigidbodies and axis-aligned box and capsule colliders,
// gravity, push-out, collision messages and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public bool useGravity = true;
        public Vector3 linearVelocity;
        internal Vector3 _force;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) linearVelocity += force / mass;
            else _force += force;
        }

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public abstract class Collider : Component
    {
        public Vector3 center;
        public bool isTrigger;
        internal abstract Vector3 Size { get; }
        /// <summary>
        /// Bounds come from position and center only, so rotation and scale never change a
        /// collider's shape, unlike Unity.
        /// </summary>
        internal Vector3 Min => transform.position + center - Size / 2;
        internal Vector3 Max => transform.position + center + Size / 2;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
        public float height = 2, radius = 0.5f;
        internal override Vector3 Size => new(radius * 2, height, radius * 2);
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new(0, -9.81f, 0);
        private static HashSet<(Collider, Collider)> _touching = new();

        // Moves each body, pushes it out of the colliders it entered along the shallowest axis and
        // stops its velocity into them; a pair's first contact sends OnCollisionEnter to both.
        internal static void Step(float dt)
        {
            var colliders = PlayerLoop.All<Collider>().Where(c => !c.isTrigger).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var body in PlayerLoop.All<Rigidbody>().ToArray())
            {
                if (body.useGravity) body.linearVelocity += gravity * dt;
                body.linearVelocity += body._force / body.mass * dt;
                body._force = Vector3.zero;
                body.position += body.linearVelocity * dt;
                var own = body.GetComponent<Collider>();
                if (own == null || own.isTrigger) continue;
                foreach (var other in colliders.Where(c => c.gameObject != body.gameObject))
                {
                    Vector3 min = own.Min, max = own.Max, otherMin = other.Min, otherMax = other.Max, depth = default;
                    for (int i = 0; i < 3; i++) depth[i] = MathF.Min(max[i], otherMax[i]) - MathF.Max(min[i], otherMin[i]);
                    if (depth.x <= 0 || depth.y <= 0 || depth.z <= 0) continue;
                    int axis = depth.x < depth.y ? (depth.x < depth.z ? 0 : 2) : (depth.y < depth.z ? 1 : 2);
                    float sign = min[axis] + max[axis] < otherMin[axis] + otherMax[axis] ? -1 : 1;
                    var velocity = body.linearVelocity;
                    var push = Vector3.zero;
                    push[axis] = depth[axis] * sign;
                    // Only the current body is pushed here; the other collider is not moved, and
                    // no body ever gains angular velocity, as bodies can in Unity.
                    body.position += push;
                    if (velocity[axis] * sign < 0)
                    {
                        var stopped = velocity;
                        stopped[axis] = 0;
                        body.linearVelocity = stopped;
                    }
                    if (!touching.Add((own, other)) | !touching.Add((other, own)) || _touching.Contains((own, other))) continue;
                    var point = new Vector3(Math.Clamp(own.transform.position.x, otherMin.x, otherMax.x), Math.Clamp(own.transform.position.y, otherMin.y, otherMax.y), Math.Clamp(own.transform.position.z, otherMin.z, otherMax.z));
                    var collision = new Collision
                    {
                        relativeVelocity = velocity - (other.GetComponent<Rigidbody>()?.linearVelocity ?? Vector3.zero),
                        contacts = [new ContactPoint { point = point }],
                    };
                    // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay,
                    // OnCollisionExit and trigger messages, none of which exist here.
                    foreach (var b in own._gameObject._components.Concat(other._gameObject._components).OfType<MonoBehaviour>().ToArray())
                        if (b._on) PlayerLoop.Send(b, "OnCollisionEnter", collision);
                }
            }
            _touching = touching;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);

        // The nearest collider on the ray; a collider that holds the origin is ignored.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            foreach (var collider in PlayerLoop.All<Collider>())
            {
                Vector3 min = collider.Min, max = collider.Max;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    inside &= o >= min[i] && o <= max[i];
                    if (MathF.Abs(d) < 1e-6f)
                    {
                        if (o < min[i] || o > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (inside || near > far) continue;
                maxDistance = near;
                hitInfo = new RaycastHit { collider = collider };
            }
            return hitInfo.collider != null;
        }
    }
}
