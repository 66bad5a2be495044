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

        Vector3 pending;

        /// <summary>
        /// Unit mass: an impulse changes velocity by force, an acceleration by force over the
        /// frame's time, both at the next physics step, as in the engine. A kinematic body ignores
        /// forces.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
            {
                pending += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
            }
        }

        internal void Step(float deltaTime)
        {
            velocity += pending;
            pending = new Vector3();
            transform.position += velocity * deltaTime;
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
