// Stand-in for Unity's physics (Physics, Ray, RaycastHit, Collider, SphereCollider, Rigidbody,
// Bounds) and MeshRenderer: only what the game's scripts and the host call. SphereCast does the
// real geometry; the physics step moves nothing and has no collisions.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents
        {
            get { return size * 0.5f; }
        }
    }

    public class Collider : Component
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(2 * radius, 2 * radius, 2 * radius)); }
        }
    }

    public class MeshRenderer : Component
    {
        public Bounds bounds;
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        /// <summary>An impulse changes the velocity of a body of mass 1 at once; a kinematic body takes no force.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity = velocity + force;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest active sphere collider that a sphere of the given radius, moved along the ray,
        /// touches within maxDistance. A collider that the sphere overlaps at the origin is not hit.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject gameObject in GameObject.sceneObjects)
            {
                SphereCollider collider = gameObject.GetComponent<SphereCollider>();
                if (collider == null || !gameObject.activeInHierarchy) continue;

                float reach = radius + collider.radius;
                Vector3 offset = ray.origin - collider.transform.position;
                float along = Vector3.Dot(offset, ray.direction);
                float outside = Vector3.Dot(offset, offset) - reach * reach;
                float discriminant = along * along - outside;
                if (outside <= 0 || discriminant < 0) continue;

                float distance = -along - (float)Math.Sqrt(discriminant);
                if (distance < 0 || distance > maxDistance || distance >= nearest) continue;

                nearest = distance;
                hitInfo.transform = collider.transform;
                hitInfo.distance = distance;
            }
            return nearest != float.MaxValue;
        }

        /// <summary>
        /// One physics step: every rolling body that is not kinematic slows to half its speed and
        /// stops below 0.01. Nothing moves and nothing collides.
        /// </summary>
        public static void Simulate(float step)
        {
            foreach (GameObject gameObject in GameObject.sceneObjects)
            {
                Rigidbody body = gameObject.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic || !gameObject.activeInHierarchy) continue;
                body.velocity = body.velocity * 0.5f;
                if (body.velocity.magnitude < 0.01f) body.velocity = Vector3.zero;
            }
        }
    }
}
