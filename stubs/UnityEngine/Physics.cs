// Stand-in for Unity's physics (Physics, Ray, RaycastHit, Collider, BoxCollider, MeshCollider, PhysicMaterial, Rigidbody): plain state, no simulation.

namespace UnityEngine
{
    /// <summary>
    /// Each type only stores what it is given. Apart from Ray normalizing its direction, no value
    /// here is derived or changed by the engine.
    /// </summary>
    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public override string ToString() => "Origin: " + origin + ", Dir: " + direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    // Nothing is simulated, so a ray hits nothing.
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        internal static void ResetState() => gravity = new Vector3(0, -9.81f, 0);
    }

    public class PhysicMaterial : Object
    {
        public float staticFriction = 0.6f, dynamicFriction = 0.6f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider { }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    // Nothing is simulated: forces are accepted and have no effect.
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
    }
}
