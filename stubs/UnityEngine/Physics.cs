// Stand-in for the Unity engine: rigidbodies, colliders, joints and overlap queries (no simulation).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public float maxAngularVelocity { get; set; } = 7f;

        // No simulation: the torque is applied as one physics step's change of angular velocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            Vector3 t = transform.rotation * torque;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
            {
                t /= mass;
            }
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
            {
                t *= Time.fixedDeltaTime;
            }
            Vector3 w = angularVelocity + t;
            if (w.magnitude > maxAngularVelocity)
            {
                w = w.normalized * maxAngularVelocity;
            }
            angularVelocity = w;
        }

        // No simulation runs, so there is nothing to put to sleep or wake.
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The world-space box around the collider's eight corners.
        public override Bounds bounds
        {
            get
            {
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 c = center + Vector3.Scale(size,
                        new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
                    c = transform.TransformPoint(c);
                    lo = new Vector3(Mathf.Min(lo.x, c.x), Mathf.Min(lo.y, c.y), Mathf.Min(lo.z, c.z));
                    hi = new Vector3(Mathf.Max(hi.x, c.x), Mathf.Max(hi.y, c.y), Mathf.Max(hi.z, c.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public static class Physics
    {
        // The enabled colliders of active scene objects whose bounds come within radius of the point.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.bounds.SqrDistance(position) <= radius * radius)
                {
                    hits.Add(c);
                }
            }
            return hits.ToArray();
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
    }

    public class ConfigurableJoint : Joint { }

    // Filled in by whoever sends OnCollisionEnter (a test or the host).
    public class Collision
    {
        public GameObject gameObject { get; set; }
        public Vector3 relativeVelocity { get; set; }
    }
}
