// Stand-in for Unity: plain physics. Bodies move by their velocity and turn by their angular velocity each step;
// no gravity and no collision response. Raycasts test the active colliders' boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Changes velocity at once, even on a kinematic body, unlike Unity, where a kinematic body
        /// ignores forces and the force takes effect in the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }

        internal void Step(float deltaTime)
        {
            if (isKinematic || constraints == RigidbodyConstraints.FreezeAll) return;
            position += velocity * deltaTime;
            float turn = angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg;
            if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 point) { return Math.Abs(point.x - center.x) <= extents.x && Math.Abs(point.y - center.y) <= extents.y && Math.Abs(point.z - center.z) <= extents.z; }
    }

    // A box collider: center and size in the object's own space.
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 half = size / 2, x = transform.right * half.x, y = transform.up * half.y, z = transform.forward * half.z;
                Func<Func<Vector3, float>, float> reach = axis => Math.Abs(axis(x)) + Math.Abs(axis(y)) + Math.Abs(axis(z));
                return new Bounds
                {
                    center = transform.position + transform.rotation * center,
                    extents = new Vector3(reach(v => v.x), reach(v => v.y), reach(v => v.z))
                };
            }
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        // The nearest hit of the active colliders' boxes in the layer mask; a box holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            direction = direction.normalized;
            foreach (Collider box in Engine.Active().SelectMany(go => go.GetComponents<Collider>()))
            {
                Bounds bounds = box.bounds;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0 || bounds.Contains(origin)) continue;
                float near = 0, far = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
                // The slab test runs on the world axis-aligned bounds, so a rotated box can be hit
                // in empty corners of its bounding box, unlike Unity, which tests the collider's
                // own shape.
                float[] low = { bounds.min.x, bounds.min.y, bounds.min.z }, high = { bounds.max.x, bounds.max.y, bounds.max.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < low[i] || o[i] > high[i]) far = -1; continue; }
                    float t1 = (low[i] - o[i]) / d[i], t2 = (high[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = near, point = origin + direction * near, collider = box };
            }
            return hitInfo.collider != null;
        }
    }
}
