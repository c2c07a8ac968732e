// Stand-in for the Unity engine, written for this project: sphere colliders, bodies that move by their
// velocity over a ground at y = 0, queries, and joints as data that nothing simulates.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;

        internal virtual float extent => 0;

        public Rigidbody attachedRigidbody => Rigidbody.Of(transform);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float extent => radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;

        // The body on this object or its nearest parent.
        internal static Rigidbody Of(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }

        // A body inside another body's tree moves with it.
        internal void Move(float dt)
        {
            if (transform.parent != null && Of(transform.parent) != null)
            {
                return;
            }
            if (useGravity)
            {
                velocity.y -= 9.81f * dt;
            }
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
            {
                rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * rotation;
            }
            if (transform.position.y < 0)
            {
                // The ground stops the body.
                transform.position = new Vector3(transform.position.x, 0, transform.position.z);
                velocity = angularVelocity = Vector3.zero;
            }
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class HingeJoint : Joint
    {
        public bool useSpring;
        public JointSpring spring;
    }

    public class FixedJoint : Joint
    {
    }

    public static class Physics
    {
        // Enabled colliders of active objects on the mask's layers.
        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.All<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.extent).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask).Length > 0;

        // Hits of a sphere swept along the ray, nearest first, as many as the buffer holds.
        public static int SphereCastNonAlloc(Ray ray, float radius, RaycastHit[] results, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 center = c.transform.position;
                float along = Mathf.Clamp(Vector3.Dot(center - ray.origin, ray.direction), 0, maxDistance);
                if (Vector3.Distance(ray.origin + ray.direction * along, center) <= radius + c.extent)
                {
                    hits.Add(new RaycastHit { collider = c, distance = along });
                }
            }
            RaycastHit[] nearest = hits.OrderBy(h => h.distance).Take(results.Length).ToArray();
            nearest.CopyTo(results, 0);
            return nearest.Length;
        }
    }
}
