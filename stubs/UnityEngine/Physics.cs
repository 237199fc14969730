// Plain stand-in for the Unity engine's physics: sphere colliders, rigidbodies that move by their
// velocity, the character controller, raycasts and a navigation agent that goes straight to its
// destination. There is no collision response.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            // Moves by the full motion with no collision check, unlike Unity, which stops at
            // colliders and returns CollisionFlags.
            transform.position += motion;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        void FixedUpdate()
        {
            // Only velocity moves the body; Unity also applies gravity by default.
            transform.position += velocity * Time.deltaTime;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest collider in the mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Vector3 o = origin - c.transform.position;
                float b = N.Vector3.Dot(o, direction.normalized);
                float inside = N.Vector3.Dot(o, o) - c.radius * c.radius;
                if ((layerMask & 1 << c.gameObject.layer) == 0 || inside <= 0 || b * b < inside)
                {
                    continue;
                }
                float t = -b - MathF.Sqrt(b * b - inside);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo.distance = t;
                }
            }
            return hitInfo.distance <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination == null)
            {
                return;
            }
            Vector3 d = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            // Goes in a straight line, unlike Unity, which follows a path on the NavMesh.
            transform.position = d.magnitude <= step ? destination.Value : transform.position + d.normalized * step;
        }
    }
}
