// Stand-in for the Unity engine's physics types. Nothing here detects contacts: the host fills a
// Collision and sends it.
namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse,
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>
        /// Unit mass: an impulse adds to velocity at once, an acceleration over this frame's time.
        /// A kinematic body ignores forces.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public Transform transform => gameObject.transform;
    }
}
