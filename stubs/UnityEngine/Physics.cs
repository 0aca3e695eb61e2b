// Stand-in for the Unity engine: physics, plain. Bodies are not simulated (forces are not
// applied; the host sets velocities and wheel rpm as the physics would); raycasts test the
// BoxColliders of active objects as axis-aligned boxes.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public Vector3 centerOfMass;
        public void Sleep() { velocity = Vector3.zero; }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public struct JointSpring
    {
        public float spring, damper;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, rpm, radius = 0.5f;
        public WheelFrictionCurve sidewaysFriction, forwardFriction;
        public JointSpring suspensionSpring;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction / direction.magnitude;
            foreach (GameObject go in Host.scene)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !box.enabled || go.layer == 2 || !go.activeInHierarchy) continue;
                Vector3 c = go.transform.position + box.center, s = go.transform.localScale;
                Vector3 half = new Vector3(box.size.x * Math.Abs(s.x), box.size.y * Math.Abs(s.y), box.size.z * Math.Abs(s.z)) / 2;
                float near = 0, far = maxDistance;
                if (Slab(origin.x, d.x, c.x - half.x, c.x + half.x, ref near, ref far)
                    && Slab(origin.y, d.y, c.y - half.y, c.y + half.y, ref near, ref far)
                    && Slab(origin.z, d.z, c.z - half.z, c.z + half.z, ref near, ref far)
                    && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude);
        }
    }
}
